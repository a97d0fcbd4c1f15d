/*
 * Holds the details of one license for display, with setters internal to the assembly so only
 * library code fills them in. The DisplayName attributes supply readable labels for UI that reads
 * them, such as property grids. ToString turns a subset of these values into a short multi-line
 * summary.
 */
using System.ComponentModel;
using System.Text;

using Ralrinor.LicenseManager.Models;

namespace Ralrinor.LicenseManager;

public class LicenseInfo {
    [DisplayName( "License Type" )]
    public LSRLicenseType LicenseType { get; internal set; }

    [DisplayName( "Product Name" )]
    public string? ProductName { get; internal set; }

    [DisplayName( "Product Code" )]
    public string? ProductCode { get; internal set; }

    [DisplayName( "Is Trial Allowed" )]
    public bool? IsTrialAllowed { get; internal set; }

    [DisplayName( "Trial Period" )]
    public uint? TrialPeriod { get; internal set; }

    [DisplayName( "Authorization Type" )]
    public AuthorizationType? AuthorizationType { get; internal set; }

    [DisplayName( "Version Info" )]
    public LSRVersionInfo? VersionInfo { get; internal set; }

    [DisplayName( "License File Full Path" )]
    public string? LicenseFileFullPath { get; internal set; }

    /// <summary>
    /// Unlike the other underscore-named values this one is not nullable, so it reads as 0 when
    /// never set.
    /// </summary>
    public int Grace_Period { get; internal set; }

    public int? Days_Since_Check { get; internal set; }

    public int? Days_Remaining { get; internal set; }

    public uint? Transfer_Count { get; internal set; }

    public uint? Times_Activated { get; internal set; }

    public uint? Max_Activations { get; internal set; }

    public DateTime? Validity_Period { get; internal set; }

    /// <summary>
    /// Emits six properties, one per line; a null value interpolates as empty text, e.g. "Trial
    /// Period: " with nothing after it. LicenseType and the underscore-named values are not
    /// included.
    /// </summary>
    public override string ToString() {
        StringBuilder sb = new();
        sb.AppendLine( $"Product Name: {ProductName}" );
        sb.AppendLine( $"Product Code: {ProductCode}" );
        sb.AppendLine( $"Is Trial Allowed: {IsTrialAllowed}" );
        sb.AppendLine( $"Trial Period: {TrialPeriod}" );
        sb.AppendLine( $"Authorization Type: {AuthorizationType}" );
        sb.AppendLine( $"Version Info: {VersionInfo}" );
        return sb.ToString();
    }
}
