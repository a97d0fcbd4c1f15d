using Ralrinor.LicenseManager.Utils;
using Ralrinor.LicenseManager.Models;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Ralrinor.LicenseManager.ViewModels;

/// <summary>
/// Activate License via license KEY.
/// </summary>
internal class ActivateKeyViewModel : ObservableValidator, IActivateKeyViewModel, INotifyPropertyChanged
{
    /// <summary>
    /// Null when no licence manager was registered; activation then stops with a
    /// service-unavailable message.
    /// </summary>
    private readonly ILSRLicManager? _licman;
    private readonly RalrinorLogging.IRalrinorLogger? _logger;

    internal const string LM_FAIL_ACTIVATE = "Failed to activate the license.";
    internal const string LM_NOT_AVAILABLE = "License manager is not available.";
    internal const string LM_PASS_ACTIVATE = "License activated successfully.";

    private bool _activateEnable;
    private string? _entryKey;
    private string? _activatedMessage;
    /// <summary>
    /// Null until the first activation attempt, and editing the key does not reset it.
    /// </summary>
    private bool? _activatedSuccess;

    /// <summary>
    /// Notify the UI that a property has changed.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Async Relay Command to activate the application with a license key.
    /// This method is called when the Activate button is clicked.
    /// </summary>
    [Description("Activate the license using the provided key.")]
    public IAsyncRelayCommand ActivateAsync { get; private set; }

    /// <summary>
    /// The (new) status of the license.
    /// </summary>
    public string? ActivatedMessage
    {
        get => _activatedMessage;
        private set
        {
            // Skipping equal values avoids raising PropertyChanged for no-op assignments.
            if (_activatedMessage == value) return;
            _activatedMessage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActivatedMessage)));
        }
    }

    /// <summary>
    /// The (new) status of the license activation. Null if no activation has been attempted.
    /// </summary>
    public bool? ActivatedSuccess
    {
        get => _activatedSuccess;
        private set
        {
            if (_activatedSuccess == value) return;
            _activatedSuccess = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActivatedSuccess)));
        }
    }

    /// <summary>
    /// Enable the Process button after License Key entry validation.
    /// </summary>
    public bool ActivateEnable
    {
        get => _activateEnable;
        private set
        {
            if (_activateEnable == value) return;
            _activateEnable = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActivateEnable)));
        }
    }

    /// <summary>
    /// Tooltip for the Activate button.
    /// </summary>
    public string? ActivateToolTip => this.GetDescription(nameof(ActivateAsync));

    /// <summary>
    /// The license key to validate.
    /// </summary>
    [Required(ErrorMessage = "License key is required.")]
    [RegularExpression(
        @"^[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}$",
        ErrorMessage = "Key must be exactly 4 groups of 4 alphanumeric characters separated by hyphens (e.g., ABCD-1234-EFGH-5678).")]
    public string? EntryKey
    {
        get => _entryKey;
        set
        {
            // An unchanged key neither notifies nor re-validates.
            if (_entryKey == value) return;
            _entryKey = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EntryKey)));
            
            // Re-validates on every change so ActivateEnable follows the key. Only uppercase
            // letters and digits pass the pattern, so "abcd-1234-efgh-5678" is rejected.
            ValidateKeyEntry();
        }
    }

    /// <summary>
    /// Caption for the EntryKey property.
    /// </summary>
    public string? EntryKeyCaption => this.GetDisplayName(nameof(EntryKey));

    /// <summary>
    /// Tooltip for the EntryKey property.
    /// </summary>
    public string? EntryKeyToolTip => this.GetDescription(nameof(EntryKey));

    /// <summary>
    /// Activate License via license KEY.
    /// </summary>
    /// <param name="licman"></param>
    /// <param name="ralrinorLogger"></param>
    public ActivateKeyViewModel(ILSRLicManager? licman, RalrinorLogging.IRalrinorLogger? ralrinorLogger)
    {
        _licman = licman;
        _logger = ralrinorLogger;
        ActivateAsync = new AsyncRelayCommand(activate_license_from_key);
        // Runs once at construction: the null key fails Required, so ActivateEnable starts false.
        ValidateKeyEntry();
    }

    /// <summary>
    /// Enable the Process button after License Key entry validation.
    /// </summary>
    /// <returns>
    /// Tuple containing the validation result and the list of validation results.
    /// </returns>
    public (bool, List<ValidationResult>) ValidateKeyEntry()
    {
        // Validate the license key entry.
        var validationContext = new ValidationContext(this) { MemberName = nameof(EntryKey) };
        var validationResults = new List<ValidationResult>();
        // MemberName limits validation to EntryKey's own attributes. Required rejects null, empty
        // and whitespace-only keys.
        bool isValid = Validator.TryValidateProperty(EntryKey, validationContext, validationResults);
        ActivateEnable = isValid;
        // Any key edit clears the previous result text.
        ActivatedMessage = string.Empty;
        return (isValid, validationResults);
    }

    /// <summary>
    /// Converts technical error messages into user-friendly messages.
    /// </summary>
    /// <param name="technicalMessage">The technical error message from the license manager.</param>
    /// <returns>A user-friendly error message.</returns>
    private string ConvertToUserFriendlyMessage(string technicalMessage)
    {
        // The keyword checks below run in order and the first hit wins: "server not found" gets
        // the key-not-found text, and "connection to server" gets the network text.
        if (string.IsNullOrWhiteSpace(technicalMessage))
            return "Unable to activate license. Please try again.";

        // Convert to lowercase for easier matching
        var lower = technicalMessage.ToLowerInvariant();

        // Map common license manager errors to user-friendly messages
        if (lower.Contains("license_key not found") || lower.Contains("not found") || lower.Contains("invalid key"))
            return "The license key you entered was not found. Please check your key and try again.";

        if (lower.Contains("expired") || lower.Contains("expir"))
            return "This license key has expired. Please contact support for a new license.";

        if (lower.Contains("already activated") || lower.Contains("already in use") || lower.Contains("maximum activations"))
            return "This license key is already in use. Each key can only be used once.";

        if (lower.Contains("network") || lower.Contains("connection") || lower.Contains("timeout"))
            return "Unable to connect to the license server. Please check your internet connection and try again.";

        // Plain substring matching, so any message containing "500" or "503", even as a count,
        // lands here.
        if (lower.Contains("server") || lower.Contains("service unavailable") || lower.Contains("500") || lower.Contains("503"))
            return "The license service is temporarily unavailable. Please try again in a few minutes.";

        if (lower.Contains("format") || lower.Contains("invalid format") || lower.Contains("malformed"))
            return "The license key format is invalid. Please check your key and try again.";

        if (lower.Contains("unauthorized") || lower.Contains("access denied") || lower.Contains("403"))
            return "You are not authorized to use this license key. Please contact support.";

        if (lower.Contains("disabled") || lower.Contains("suspended"))
            return "This license key has been disabled. Please contact support for assistance.";

        if (lower.Contains("quota") || lower.Contains("limit exceeded"))
            return "License activation limit has been exceeded. Please contact support.";

        // For unknown errors, provide a generic user-friendly message
        // but remove technical details and make it more conversational
        string friendlyMessage = technicalMessage;
        
        // Remove technical error codes and references
        friendlyMessage = Regex.Replace(friendlyMessage, @"\b\w+_\w+_from_\w+\b", "", RegexOptions.IgnoreCase);
        // This is the default text used when the result had no messages; removing it leaves that
        // case empty, so it gets the last-resort message.
        friendlyMessage = friendlyMessage.Replace(LM_FAIL_ACTIVATE, "").Trim();
        
        // Clean up common prefixes and make it sound more natural
        friendlyMessage = Regex.Replace(friendlyMessage, @"^License activation failed:\s*", "", RegexOptions.IgnoreCase);
        // E.g. "Key revoked.." becomes "Key revoked.".
        friendlyMessage = Regex.Replace(friendlyMessage, @"\.{2,}", "."); // Replace multiple dots with single dots
        // Trims dots and spaces at both ends. A remnant of 10 characters or fewer, such as
        // "Error", then gets the generic message.
        friendlyMessage = friendlyMessage.Trim('.', ' '); // Remove trailing dots and spaces
        
        // If we have a meaningful message after cleanup, use it
        if (!string.IsNullOrWhiteSpace(friendlyMessage) && friendlyMessage.Length > 10)
        {
            // Capitalize first letter and ensure it ends with a period
            friendlyMessage = char.ToUpper(friendlyMessage[0]) + friendlyMessage[1..];
            // The prefix stripped earlier is re-added once: "key revoked by admin" becomes
            // "License activation failed: Key revoked by admin.".
            return $"License activation failed: {friendlyMessage}.";
        }

        // Last resort generic message
        return "Unable to activate your license. Please verify your license key and try again, or contact support for assistance.";
    }

    /// <summary>
    /// Process the activation without timeout constraints.
    /// LicenseSpring handles network timeouts internally, so we don't need artificial limits.
    /// </summary>
    private async Task activate_license_from_key()
    {
        // Each precondition failure returns before the service is called. A missing LicenseInfo
        // counts as not key-based.
        try
        {
            if (_licman == null)
            {
                ActivatedMessage = "License service is not available. Please restart the application and try again.";
                ActivatedSuccess = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(EntryKey))
            {
                ActivatedMessage = "Please enter a license key.";
                ActivatedSuccess = false;
                return;
            }

            // Validate that we have a key-based authorization type
            if (_licman.LicenseInfo?.AuthorizationType != AuthorizationType.KeyBased)
            {
                ActivatedMessage = "This software is not configured for license key activation.";
                ActivatedSuccess = false;
                return;
            }

            // Perform the activation without cancellation - let LicenseSpring handle timeouts
            var activationResult = await _licman.ActivateLicenseByKeyAsync(EntryKey);
            
            // Value is read only when HasValue is true, so it cannot throw here; a returned false
            // is also a failure.
            bool success = activationResult.HasValue && activationResult.Value;
            ActivatedSuccess = success;

            // Messages may be null on a default result. With no messages the default failure text
            // is converted, which yields the last-resort message.
            if (!success)
            {
                // Get the technical error message from the license manager
                var technicalMessage = activationResult.Messages != null && activationResult.Messages.Count > 0
                    ? string.Join(" ", activationResult.Messages)
                    : LM_FAIL_ACTIVATE;
                
                // Convert to user-friendly message
                ActivatedMessage = ConvertToUserFriendlyMessage(technicalMessage);
                
                // Log the technical details for debugging
                _logger?.Error($"{LM_FAIL_ACTIVATE} Technical details: {activationResult}");
            }
            else
            {
                _logger?.Debug(LM_PASS_ACTIVATE);
                ActivatedMessage = LM_PASS_ACTIVATE;
            }

        }
        catch (Exception ex)
        {
            // Any exception, including one from the activation call, ends as a failed attempt with
            // a generic message; details go only to the log.
            ActivatedSuccess = false;
            ActivatedMessage = "An unexpected error occurred during license activation. Please try again or contact support.";
            _logger?.Error("Unhandled exception in activate_license_from_key:", ex);
        }
    }
}
