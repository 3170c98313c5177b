// Stand-in for the answer of the SLD licence service (see LicenseHelper): the system number.
namespace SAPBusinessOneLicense
{
    public class GetSystemNumberResult
    {
        public string SystemNumber { get; set; }
    }
}
