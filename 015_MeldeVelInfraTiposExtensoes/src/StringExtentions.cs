namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Text clean-up for the bank files and messages; a null text is returned as it is.
    /// </summary>
    public static class StringExtentions
    {
        public static byte[] ObterBytes(this string value) => Encoding.UTF8.GetBytes(value ?? string.Empty);

        /// <summary>
        /// "Ação" becomes "Acao": letters keep their base form and lose their accents.
        /// </summary>
        public static string RemoverAcentos(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var semAcentos = value.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(semAcentos.ToArray()).Normalize(NormalizationForm.FormC);
        }

        public static string RemoverTagHtml(this string value) => string.IsNullOrEmpty(value) ? value : Regex.Replace(value, "<[^>]*>", string.Empty);

        public static string NoSpaces(this string value) => value?.Replace(" ", string.Empty);
    }
}
