// Stand-in for FastReport.Utils (the report renderer is not served here): global settings.
using System.IO;

namespace FastReport.Utils
{
    public static class Config
    {
        public static bool WebMode { get; set; }
    }

    public static class Res
    {
        public static string LocaleFolder { get; set; }
        internal static string Localidade { get; private set; }

        /// <summary>
        /// Keeps the locale file's text when the file is there; the stand-in translates nothing.
        /// </summary>
        public static void LoadLocale(string fileName)
        {
            Localidade = File.Exists(fileName) ? File.ReadAllText(fileName) : null;
        }
    }
}
