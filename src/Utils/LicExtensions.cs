/*
 * Converts between LicenseSpring types and this library's own models, and adds small reflection
 * and string helpers. The enum converters map member by member in both directions and throw
 * ArgumentOutOfRangeException on anything unlisted. The customer, custom-field and version
 * converters build fresh objects by copying properties; because LSRVersionInfo has internal
 * setters, ToLSRVersionInfo can fill it from here. The enum and property lookups read the
 * Description and DisplayName attributes placed on the enums and models, falling back to the plain
 * name when none is present.
 */
using LicenseSpring;
using Ralrinor.LicenseManager.Models;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ralrinor.LicenseManager.Utils
{
    internal static class LicExtensions
    {
        #region Methods

        /// <summary>
        /// Maps each LicenseSpring license type to the same-named LSRLicenseType; any other value,
        /// such as an out-of-range cast integer, throws ArgumentOutOfRangeException carrying that
        /// value.
        /// </summary>
        public static LSRLicenseType ToLSRLicenseType(this LicenseSpring.LicenseType lt)
        {
            switch (lt)
            {
                case LicenseSpring.LicenseType.Perpetual:
                    return LSRLicenseType.Perpetual;

                case LicenseSpring.LicenseType.Subscription:
                    return LSRLicenseType.Subscription;

                case LicenseSpring.LicenseType.TimeLimited:
                    return LSRLicenseType.TimeLimited;

                case LicenseSpring.LicenseType.Unknown:
                    return LSRLicenseType.Unknown;

                default:
                    throw new ArgumentOutOfRangeException(nameof(lt), lt, null);
            }
        }
        /// <summary>
        /// Inverse of ToLSRLicenseType, so a round trip returns the starting member; values outside
        /// the four cases throw the same way.
        /// </summary>
        public static LicenseSpring.LicenseType ToLicenseType(this LSRLicenseType lt)
        {
            switch (lt)
            {
                case LSRLicenseType.Unknown:
                    return LicenseSpring.LicenseType.Unknown;

                case LSRLicenseType.TimeLimited:
                    return LicenseSpring.LicenseType.TimeLimited;

                case LSRLicenseType.Perpetual:
                    return LicenseSpring.LicenseType.Perpetual;

                case LSRLicenseType.Subscription:
                    return LicenseSpring.LicenseType.Subscription;
                default:
                    throw new ArgumentOutOfRangeException(nameof(lt), lt, null);
            }
        }

        /// <summary>
        /// Maps by member name, not by numeric value; an unlisted AuthorizationMethod throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static AuthorizationType ToLSRAuthType(this LicenseSpring.AuthorizationMethod at)
        {
            switch (at)
            {
                case LicenseSpring.AuthorizationMethod.Invalid:
                    return AuthorizationType.Invalid;
                case LicenseSpring.AuthorizationMethod.KeyBased:
                    return AuthorizationType.KeyBased;
                case LicenseSpring.AuthorizationMethod.UserBased:
                    return AuthorizationType.UserBased;
                default:
                    throw new ArgumentOutOfRangeException(nameof(at), at, null);
            }
        }

        /// <summary>
        /// Inverse of ToLSRAuthType, throwing for anything other than Invalid, KeyBased and
        /// UserBased.
        /// </summary>
        public static LicenseSpring.AuthorizationMethod ToLSRAuthMethod(this AuthorizationType at)
        {
            switch (at)
            {
                case AuthorizationType.Invalid:
                    return LicenseSpring.AuthorizationMethod.Invalid;
                case AuthorizationType.KeyBased:
                    return LicenseSpring.AuthorizationMethod.KeyBased;
                case AuthorizationType.UserBased:
                    return LicenseSpring.AuthorizationMethod.UserBased;
                default:
                    throw new ArgumentOutOfRangeException(nameof(at), at, null);
            }
        }

        /// <summary>
        /// Copies the name and value of each field into a new LSRLicCustomField; a null list yields
        /// an empty list and null entries are skipped, so the result holds no nulls and can be
        /// shorter than the input.
        /// </summary>
        public static List<LSRLicCustomField> ToLSRCustomFields(this List<LicenseSpring.CustomField> customFields)
        {
            List<LSRLicCustomField> returnList = new List<LSRLicCustomField>();
            if (customFields != null)
            {
                returnList.AddRange(customFields
                                    .Where(cf => cf != null)
                                    .Select(cf => cf == null ? null : new LSRLicCustomField(cf.Name, cf.Value))
                                    .Where(cf => cf != null));
            }
            return returnList;
        }
        /// <summary>
        /// Reverse copy into LicenseSpring.CustomField with the same rules: a null list gives an
        /// empty list and null entries are dropped.
        /// </summary>
        public static List<LicenseSpring.CustomField> ToCustomFields(this List<LSRLicCustomField> customFields)
        {
            List<LicenseSpring.CustomField> returnList = new List<LicenseSpring.CustomField>();
            if (customFields != null)
            {
                returnList.AddRange(customFields
                                          .Where(cf => cf != null)
                                          .Select(cf => cf == null ? null : new LicenseSpring.CustomField(cf.Name, cf.Value))
                                          .Where(cf => cf != null)!);
            }
            return returnList;
        }

        /// <summary>
        /// Copies the ten contact fields into a new LSRCustomer; it reads customer's members
        /// directly, so the caller must pass a non-null customer.
        /// </summary>
        public static LSRCustomer ToLSRCustomer(this LicenseSpring.Customer customer)
        {
            return new LSRCustomer()
            {
                Company = customer.Company,
                Email = customer.Email,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                Address = customer.Address,
                City = customer.City,
                State = customer.State,
                Country = customer.Country,
                Postcode = customer.Postcode,
                Phone = customer.Phone,
            };
        }
        /// <summary>
        /// Returns null for a null customer, otherwise a new LicenseSpring.Customer with the same
        /// ten fields copied.
        /// </summary>
        public static LicenseSpring.Customer? ToCustomer(this LSRCustomer customer)
        {
            if (customer == null)
                return null;
            return new LicenseSpring.Customer()
            {
                Company = customer.Company,
                Email = customer.Email,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                Address = customer.Address,
                City = customer.City,
                State = customer.State,
                Country = customer.Country,
                Postcode = customer.Postcode,
                Phone = customer.Phone,
            };
        }

        /// <summary>
        /// Checks only the form of a path, not whether it exists: any invalid path character gives
        /// false, and after that the answer depends on the operating system.
        /// </summary>
        public static bool IsValidFilePath(this string path)
        {
            // Check for invalid characters
            char[] invalidChars = Path.GetInvalidPathChars();
            if (path.Any(c => invalidChars.Contains(c)))
            {
                return false;
            }

            // Check for valid drive letter on Windows
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // On Windows the root must start with an uppercase letter A to Z: C:\data\app.lic
                // has root C:\ and passes, while a relative path has an empty root and fails.
                string pathRoot = Path.GetPathRoot(path) ?? string.Empty;
                return pathRoot.Length > 0 && pathRoot[0] >= 'A' && pathRoot[0] <= 'Z';
            }

            // Check for valid root on macOS
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                // On macOS only an absolute path starting with / passes.
                return path.StartsWith("/");
            }

            // Any other platform, Linux included, gets false whatever the path.
            return false;
        }

        /// <summary>
        /// Copies each IVersionInfo field into a new LSRVersionInfo; a null input gives null.
        /// </summary>
        public static LSRVersionInfo ToLSRVersionInfo(this LicenseSpring.IVersionInfo versionInfo)
        {
            if (versionInfo == null)
            {
                return null;
            }

            return new LSRVersionInfo
            {
                Id = versionInfo.Id,
                CreatedAtUtc = versionInfo.CreatedAtUtc,
                UpdatedAtUtc = versionInfo.UpdatedAtUtc,
                Version = versionInfo.Version,
                LinkToFile = versionInfo.LinkToFile,
                FileName = versionInfo.FileName,
                ReleaseDate = versionInfo.ReleaseDate,
                Enabled = versionInfo.Enabled,
                HashMd5 = versionInfo.HashMd5,
                ProductId = versionInfo.ProductId,
                Environment = versionInfo.Environment,
                EulaLink = versionInfo.EulaLink,
                ReleaseNotesLink = versionInfo.ReleaseNotesLink,
                Channel = versionInfo.Channel,
                RequiresVersion = versionInfo.RequiresVersion,
                Size = versionInfo.Size,
            };
        }

        /// <summary>
        /// Converts hours to whole days, rounding up: 49 hours is 2 with remainder 1, so 3 days; 48
        /// gives exactly 2; 0 gives 0.
        /// </summary>
        public static uint ToDays(this uint hours)
        {
            uint returnValue = hours / 24;
            if ((hours % 24) > 0)
            {
                returnValue++;
            }
            return returnValue;
        }


        /// <summary>
        /// Returns an enum member's DescriptionAttribute text, else its ToString;
        /// AuthorizationType.KeyBased gives Key-Based, and a null value gives an empty string.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            if (value == null)
            {
                return String.Empty;
            }

            // GetMember looks up the ToString name, so a combined flags value such as Expired |
            // Deleted becomes "Expired, Deleted", matches no member and is returned as that text;
            // an undefined value prints as its number.
            var field = value.GetType().GetMember(value.ToString());

            if (field != null && field.Any())
            {
                var attributes = field[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attributes != null && attributes.Count() > 0)
                {
                    return ((System.ComponentModel.DescriptionAttribute)attributes.ElementAt(0)).Description;
                }
            }
            return value.ToString();
        }


        /// <summary>
        /// Reads the DisplayName of a public property on the object's runtime type, falling back to
        /// the property name: on LicenseInfo, ProductCode gives Product Code, while User has none
        /// and gives User. A null object, a blank name or an unknown property throws.
        /// </summary>
        public static string GetDisplayName<T>(this T obj, string propertyName) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentException("Property name cannot be null or empty.", nameof(propertyName));
            }

            PropertyInfo? propertyInfo = obj.GetType().GetProperty(propertyName);
            if (propertyInfo == null)
            {
                throw new ArgumentException($"Property '{propertyName}' not found on type '{obj.GetType().Name}'.");
            }

            return (propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), false).FirstOrDefault() as System.ComponentModel.DisplayNameAttribute)?.DisplayName ?? propertyName;
        }

        /// <summary>
        /// Same lookup as GetDisplayName but for DescriptionAttribute; LicenseInfo and
        /// LSRVersionInfo properties carry only DisplayName, so for them it returns the property
        /// name.
        /// </summary>
        public static string GetDescription<T>(this T obj, string propertyName) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentException("Property name cannot be null or empty.", nameof(propertyName));
            }
            PropertyInfo? propertyInfo = obj.GetType().GetProperty(propertyName);
            if (propertyInfo == null)
            {
                throw new ArgumentException($"Property '{propertyName}' not found on type '{obj.GetType().Name}'.");
            }
            return (propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute)?.Description ?? propertyName;
        }

        /// <summary>
        /// Extension form of string.IsNullOrEmpty; an extension call does not dereference its
        /// receiver, so calling it on a null string returns true.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        #endregion Methods

    }
}
