/*
 * Builds a customer from an email address through Create. Create returns an LMOptional error with
 * one message for a blank or badly formatted email, and a success otherwise, with the other fields
 * left null until set. The property attributes take effect only when a validator runs; Create
 * checks Email alone.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralrinor.LicenseManager;

/// <summary>
/// Customer object for LSR.
///     Used as Parameter or in results.
///     Validate for correct email format.
/// </summary>
public class LSRCustomer
{
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? Company { get; set; }
    public string? Country { get; set; }

    [EmailAddress]
    public string? Email { get; set; }

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    [Phone]
    public string? Phone { get; set; }

    /// <summary>
    /// The attribute requires the whole value to match: 3 to 10 letters, digits, whitespace or
    /// hyphens. Null passes.
    /// </summary>
    [RegularExpression(@"[A-Za-z0-9\s-]{3,10}")]
    public string? Postcode { get; set; }

    public string? State { get; set; }

    private LSRCustomer(string email)
    {
        Email = email;
    }

    protected internal LSRCustomer() {}

    public static LMOptional<LSRCustomer> Create(string email)
    {
        // Additional validation
        if (string.IsNullOrWhiteSpace(email))
            return new LMOptional<LSRCustomer>("Email is required.");

        var emailValidator = new EmailAddressAttribute();
        if (!emailValidator.IsValid(email))
            return new LMOptional<LSRCustomer>("Email is not in a valid format.");

        return new LSRCustomer(email);
    }
}
