using LicenseSpring;

namespace Ralrinor.LicenseManager
{
    /// <summary>
    /// Contains settings for the LicenseSpring library
    /// </summary>
    public partial class LSRLICConifg
    {
        #region Fields

        /// <summary>
        /// Stays null until the property setter is first given a non-null value.
        /// </summary>
        private Configuration lsrLibConfig;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the certificate path.
        /// </summary>
        public string? CertificatePath
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable debug mode.
        /// </summary>
        /// <remarks>Default = <see langword="false"/>.</remarks>
        public bool DebugEnabled
        {
            get; set;
        } = false;

        /// <summary>
        /// Gets or sets the debug log path.
        /// </summary>
        public string? DebugLogPath
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the default email address to be used.
        /// </summary>
        public string DefaultEmail
        {
            get; set;
        } = @"info@vendor.example";

        /// <summary>
        /// Gets or sets a value indicating whether to enable device protection.
        /// </summary>
        /// <remarks>Default = <see langword="true"/>.</remarks>
        public bool DeviceProtectionEnabled
        {
            get; set;
        } = true;

        /// <summary>
        /// Gets or sets the internal configuration for the LicenseSpring library.
        /// </summary>
        public Configuration LSRLibConfig
        {
            get => lsrLibConfig;
            set
            {
                // Null is ignored, so once a configuration is set it can be replaced but never
                // cleared. Before the first set the getter returns null.
                if (value != null && lsrLibConfig != value)
                {
                    lsrLibConfig = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the user-provided private key.
        /// </summary>
        public string? UserProvidedPrivateKey
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the user-provided public key.
        /// </summary>
        public string? UserProvidedPublicKey
        {
            get; set;
        }

        #endregion Properties
    }
}
