/*
 * Holds settable option flags and a list of fiscal IDs. ExtractData starts true, the list starts
 * empty, and the other flags start false.
 */
using System.Collections.Generic;

namespace LicenseControlLib
{
    public class LicenseParameters
    {
        public bool ExtractData { get; set; } = true;
        public List<string> FiscalIds { get; set; } = new List<string>();
        public bool AtConsoleOrService { get; set; }
        public bool ValidateHour { get; set; }
        public bool CheckExpirationLocally { get; set; }
        public bool SendSearchedFiscalIds { get; set; }
    }
}
