/*
 * Internal contract for request objects that carry a hashed license identifier.
 */
namespace LicenseControlLib.ApiRequests.Interfaces;

internal interface IComIdDaLicenca
{
    public string HashLicenseId { get; set; }
}
