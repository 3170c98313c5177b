// Stand-in for the answer of the SLD licence service (see LicenseHelper): the installation numbers.
using System.Collections.Generic;

namespace SAPBusinessOneLicense
{
    public class GetInstallationNumberListResult
    {
        public List<string> InstallationNumbers { get; set; } = new List<string>();
    }
}
