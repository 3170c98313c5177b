namespace LicenseControlLib
{
    /// <summary>
    /// Cuts a text at the first marker, keeping the marker: "TEN@host:30015" gives "@host:30015"
    /// from SubStringAteFinal("@") and "TEN@" from SubStringInicioAte("@"). Without the marker the
    /// whole text is returned.
    /// </summary>
    public static class ExtensaoDeSubString
    {
        public static string SubStringAteFinal(this string texto, string marcador)
        {
            var indice = texto.IndexOf(marcador, StringComparison.Ordinal);
            return indice < 0 ? texto : texto.Substring(indice);
        }

        public static string SubStringInicioAte(this string texto, string marcador)
        {
            var indice = texto.IndexOf(marcador, StringComparison.Ordinal);
            return indice < 0 ? texto : texto.Substring(0, indice + marcador.Length);
        }
    }
}
