namespace LicenseControlLib.Models
{
    /// <summary>
    /// What the licence grants: product, SAP identifiers, expiry, type and, when ValidateUsers is
    /// set, the users allowed.
    /// </summary>
    public class LicenseInfo
    {
        public string ProductName { get; set; }
        public string SystemNumber { get; set; }
        public string InstallNumber { get; set; }
        public string HardwareKey { get; set; }
        public DateTime DateExpiration { get; set; }
        public LicenceTypeEnum LicenceType { get; set; }
        public List<string> Users { get; set; } = new List<string>();
        public bool ValidateUsers { get; set; }
    }
}
