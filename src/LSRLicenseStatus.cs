/*
 * Bit-flag license states that can be combined, such as Active with Trial; Unknown is zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralrinor.LicenseManager
{
    [Flags]
    public enum LSRLicenseStatus
    {
        Unknown = 0,
        Expired = 1,
        Deleted = 2,
        Enabled = 4,
        Active = 8,
        OK = 16,
        Inactive = 32,
        None = 64,
        Trial = 128,
    }
}
