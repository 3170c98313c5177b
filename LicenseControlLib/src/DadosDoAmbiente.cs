/*
 * Holds descriptive data about the running environment, such as product, versions, SLD link and
 * three SAP identifiers, plus checks on whether those identifiers were filled in.
 */
namespace LicenseControlLib
{
    public class DadosDoAmbiente
    {

        private const string HANA = "HANA";
        private const string SQLSERVER = "SqlServer";

        public string ProductName { get; set; }

        public string SLDLink { get; set; }

        public string LoggedUser { get; set; }

        public string SystemNumber { get; set; }

        public string InstallNumber { get; set; }

        public string HardwareKey { get; set; }

        public string SapVersion { get; set; }

        public string DataBaseVersion { get; set; }

        public string AddOnVersion { get; set; }

        public bool IsHana { get; set; }

        public string DataBase => IsHana ? HANA : SQLSERVER;

        /// <summary>
        /// A null, empty or whitespace-only value counts as not filled in.
        /// </summary>
        public bool IdentificadoresDoSAPForamInformados()
        {
            return !string.IsNullOrWhiteSpace(InstallNumber) && 
                   !string.IsNullOrWhiteSpace(HardwareKey) && 
                   !string.IsNullOrWhiteSpace(SystemNumber);
        }
        /// <summary>
        /// Exact complement of IdentificadoresDoSAPForamInformados: true when any one of
        /// InstallNumber, HardwareKey or SystemNumber is null, empty or whitespace.
        /// </summary>
        public bool AlgumIdentificadorDoSAPNaoFoiInformado()
        {
            return string.IsNullOrWhiteSpace(InstallNumber) ||
                   string.IsNullOrWhiteSpace(HardwareKey) ||
                   string.IsNullOrWhiteSpace(SystemNumber);
        }
    }
}
