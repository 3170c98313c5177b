using SAPBusinessOneLicense.Interfaces;

namespace SAPBusinessOneLicense
{
    /// <summary>
    /// The SLD licence service client, seen through ILicenseHelper.
    /// </summary>
    public class SldLicenseHelper : LicenseHelper, ILicenseHelper
    {
    }
}
