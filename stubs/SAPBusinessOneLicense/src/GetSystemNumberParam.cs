// Stand-in for the request of the SLD licence service (see LicenseHelper): the system number of
// one hardware key and installation.
namespace SAPBusinessOneLicense
{
    public class GetSystemNumberParam
    {
        public string HardwareKey { get; set; }
        public string InstallationNumber { get; set; }
    }
}
