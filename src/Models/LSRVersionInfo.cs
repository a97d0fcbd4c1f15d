/*
 * Carries release metadata for one product version, copied field by field from LicenseSpring's
 * IVersionInfo by ToLSRVersionInfo in LicExtensions. Every property is nullable and has an
 * internal setter, so code outside this assembly can read it but not change it. The DisplayName
 * attributes supply labels that GetDisplayName returns in place of the property names.
 */
using Ralrinor.LicenseManager.Utils;
using System.ComponentModel;

namespace Ralrinor.LicenseManager.Models
{
    public class LSRVersionInfo
    {
        #region Properties

        /// <summary>
        /// Id and ProductId are held as double?, as ToLSRVersionInfo copies them from IVersionInfo.
        /// </summary>
        [DisplayName("License ID")]
        public double? Id
        {
            get; internal set;
        }
        [DisplayName("Created At (UTC)")]
        public DateTime? CreatedAtUtc
        {
            get; internal set;
        }

        [DisplayName("Updated At (UTC)")]
        public DateTime? UpdatedAtUtc
        {
            get; internal set;
        }

        [DisplayName("Version")]
        public string? Version
        {
            get; internal set;
        }

        [DisplayName("Link to File")]
        public string? LinkToFile
        {
            get; internal set;
        }

        [DisplayName("File Name")]
        public string? FileName
        {
            get; internal set;
        }

        /// <summary>
        /// ReleaseDate's label carries no UTC marker, unlike the created and updated stamps above.
        /// </summary>
        [DisplayName("Release Date")]
        public DateTime? ReleaseDate
        {
            get; internal set;
        }

        [DisplayName("Enabled")]
        public bool? Enabled
        {
            get; internal set;
        }
        /// <summary>
        /// Stored as received; nothing in this class computes or compares the hash.
        /// </summary>
        [DisplayName("MD5 Hash")]
        public string? HashMd5
        {
            get; internal set;
        }

        [DisplayName("Product ID")]
        public double? ProductId
        {
            get; internal set;
        }

        [DisplayName("Environment")]
        public string? Environment
        {
            get; internal set;
        }

        [DisplayName("EULA Link")]
        public string? EulaLink
        {
            get; internal set;
        }
        [DisplayName("Release Notes Link")]
        public string? ReleaseNotesLink
        {
            get; internal set;
        }
        /// <summary>
        /// Size is text, so no unit or numeric conversion happens in this class.
        /// </summary>
        [DisplayName("Size")]
        public string? Size
        {
            get; internal set;
        }
        [DisplayName("Requires Version")]
        public string? RequiresVersion
        {
            get; internal set;
        }
        [DisplayName("Channel")]
        public string? Channel
        {
            get; internal set;
        }

        #endregion Properties
    }
}
