// Stand-in for the answer of the SLD licence service (see LicenseHelper): the hardware key.
namespace SAPBusinessOneLicense
{
    public class GetHardwareKeyResult
    {
        public string HardwareKey { get; set; }
    }
}
