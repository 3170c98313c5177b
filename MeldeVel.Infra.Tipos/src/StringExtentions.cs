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

        /// <summary>
        /// Strips the marks of CPF, CNPJ, agency and account numbers: "12.345.678/0001-90" gives
        /// "12345678000190".
        /// </summary>
        public static string RemoverFormatacao(this string value) => value?.SubstituaCaracteres(".-/ ", string.Empty);

        public static string ComZerosAEsquerda(this string value, int tamanho) => (value ?? string.Empty).Trim().PadLeft(tamanho, '0');

        /// <summary>
        /// "S", "Sim", "Y" and "Yes", in any case, are true; anything else is false.
        /// </summary>
        public static bool ObterValorSimNaoParaBoolean(this string value) =>
            new[] { "S", "SIM", "Y", "YES" }.Contains(value?.Trim().ToUpperInvariant());

        public static bool EhSomenteLetrasENumeros(this string value) => value != null && Regex.IsMatch(value, "^[A-Za-z0-9]*$");

        /// <summary>
        /// True for null, blank or only zeros, as in an empty numeric field of a bank file.
        /// </summary>
        public static bool IsZeroOrNull(this string value) => string.IsNullOrEmpty(value?.Trim().TrimStart('0'));

        /// <summary>
        /// True when the text uses regular-expression syntax (@"\d{4}-\d"), false for a plain mask
        /// ("0000-0") or null.
        /// </summary>
        public static bool EhUmRegex(this string value) => value != null && value.IndexOfAny(@"\[]{}()|+*^$".ToCharArray()) >= 0;
    }
}
