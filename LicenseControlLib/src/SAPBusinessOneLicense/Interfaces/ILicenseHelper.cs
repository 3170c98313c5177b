/*
 * Reads the SAP Business One hardware key, installation numbers and system number; Init takes a
 * URL and an optional proxy.
 */
namespace SAPBusinessOneLicense.Interfaces;
        
public interface ILicenseHelper
{
    GetHardwareKeyResult GetHardwareKey();
    void Init(string url, System.Net.WebProxy _webProxy = null);
    GetInstallationNumberListResult GetInstallationNumberList();
    GetSystemNumberResult GetSystemNumber(GetSystemNumberParam param);
}
