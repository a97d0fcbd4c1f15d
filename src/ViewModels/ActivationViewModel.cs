/*
 * Exposes two async commands, one deactivating the current license and one fetching and activating
 * a trial license, both through an optional license manager. Each command writes a nullable
 * success flag and a message to bindable properties and logs through an optional logger. The trial
 * flow checks in order that the manager exists, that an email is entered and that a customer can
 * be built from it, stopping with a message at the first failure. The email property is validated
 * by data annotations through ObservableValidator.
 */
using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;

using RalrinorLogging;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Ralrinor.LicenseManager.ViewModels;

public interface IActivationViewModel {
    string? CustomerEmail { get; set; }

    IAsyncRelayCommand DeactivateLicenseAsync { get; }
    IAsyncRelayCommand GetTrialLicenseAsync { get; }
}

internal partial class ActivationViewModel : ObservableValidator, IActivationViewModel {
    /// <summary>
    /// These texts go both to the bound message properties and to the logger; LM_FAIL_ACTIVATE also
    /// prefixes the detailed failure text.
    /// </summary>
    internal const string LM_NOT_AVAILABLE = "License manager is not available.";
    internal const string LM_FAIL_ACTIVATE = "Failed to activate license.";
    internal const string LM_PASS_ACTIVATE = "License activated successfully.";
    internal const string LM_FAIL_CUSTOMER_EMAIL = "Customer Email is enterer or is in correct.";
    internal const string LM_FAIL_CUSTOMER_CREATE = "Failed to create customer.";

    private readonly ILSRLicManager? _licman;
    private readonly IRalrinorLogger? _logger;

    /// <summary>
    /// The generated CustomerEmail setter runs the Required and EmailAddress checks and reports
    /// errors through INotifyDataErrorInfo. The trial command itself checks only for empty text
    /// before calling LSRCustomer.Create.
    /// </summary>
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required( ErrorMessage = "Customer email is required." )]
    [EmailAddress( ErrorMessage = "Invalid email address format." )]
    private string? _customerEmail;

    [ObservableProperty]
    private string? _deactivatedMessage;

    /// <summary>
    /// Null until the matching command has run, then true or false.
    /// </summary>
    [ObservableProperty]
    private bool? _deactivatedSuccess;

    [ObservableProperty]
    private bool? _activatedSuccess;

    [ObservableProperty]
    private string? _activatedMessage;

    public IAsyncRelayCommand DeactivateLicenseAsync { get; private set; }
    public IAsyncRelayCommand GetTrialLicenseAsync { get; private set; }

    /// <summary>
    /// Either dependency may be null; a missing manager is reported when a command runs, not here.
    /// Assigning empty text goes through the validating setter, so the Required error is present
    /// from the start.
    /// </summary>
    public ActivationViewModel( ILSRLicManager? licman, IRalrinorLogger? ralrinorLogger ) {
        _licman = licman;
        _logger = ralrinorLogger;
        CustomerEmail = string.Empty;
        DeactivateLicenseAsync = new AsyncRelayCommand( deactivate_license_async );
        GetTrialLicenseAsync = new AsyncRelayCommand( get_trial_license_async );
    }


    private async Task deactivate_license_async() {
        if ( _licman == null ) {
            DeactivatedMessage = LM_NOT_AVAILABLE;
            DeactivatedSuccess = false;
            _logger?.Error( LM_NOT_AVAILABLE );
            return;
        }

        LMOptional<bool> optional = await _licman.DeactivateLicenseAsync();
        // Success is taken from Value alone; HasValue is not checked.
        bool success = optional.Value;
        // On success DeactivatedMessage is left unchanged, so it keeps any earlier failure text.
        DeactivatedSuccess = success;
        if ( !success ) {
            // When Messages is present, the optional's ToString is appended to give the details.
            DeactivatedMessage = optional.Messages != null ? $"Failed to deactivate license. {optional}" : "Failed to deactivate license.";
            _logger?.Error( $"Failed to deactivate license. {optional.ToString()}" );
            return;
        } else {
            if ( optional.Value ) {
                _logger?.Debug( "License deactivated successfully." );
                return;
            }
            _logger?.Debug( "Failed to deactivate license." );
        }
    }

    private async Task get_trial_license_async() {
        if ( _licman == null ) {
            ActivatedSuccess = false;
            ActivatedMessage = LM_NOT_AVAILABLE;
            _logger?.Error( LM_NOT_AVAILABLE );
            return;
        }

        if ( string.IsNullOrEmpty( CustomerEmail ) ) {
            ActivatedSuccess = false;
            ActivatedMessage = LM_FAIL_CUSTOMER_EMAIL;
            _logger?.Error( LM_FAIL_CUSTOMER_EMAIL );
            return;
        }

        LMOptional<LSRCustomer> optional_cus = LSRCustomer.Create( CustomerEmail );
        // Both a present value and a non-null customer are required before the manager is called.
        if ( !optional_cus.HasValue || optional_cus.Value == null ) {
            ActivatedSuccess = false;
            ActivatedMessage = LM_FAIL_CUSTOMER_CREATE;
            _logger?.Error( LM_FAIL_CUSTOMER_CREATE );
            return;
        }

        var optional_activate = await _licman.GetAndActivateTrialLicenseAsync( optional_cus.Value );
        bool success = optional_activate.Value;
        // As with deactivation, ActivatedMessage is written only on failure paths, so success
        // leaves the previous text in place.
        ActivatedSuccess = success;
        if ( !success ) {
            ActivatedMessage = optional_activate.Messages != null ? $"{LM_FAIL_ACTIVATE} {optional_activate.ToString()}" : LM_FAIL_ACTIVATE;
            _logger?.Error( $"{LM_FAIL_ACTIVATE} {optional_activate.ToString()}" );
            return;
        } else {
            if ( optional_activate.Value ) {
                _logger?.Debug( LM_PASS_ACTIVATE );
                return;
            }
            _logger?.Debug( LM_FAIL_ACTIVATE );
        }
    }
}
