namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.Globalization;

    public static class ExtencaoDeDecimal
    {
        private static readonly CultureInfo CulturaEnUs = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Point as the decimal separator and no thousands separator, as the banks' JSON asks:
        /// 1234.5 with 2 places gives "1234.50".
        /// </summary>
        public static string FormatarValorEmFormatoCulturaEnUsComDecimais(this decimal valor, int casasDecimais) =>
            valor.ToString("F" + casasDecimais, CulturaEnUs);

        /// <summary>
        /// Two places cut rather than rounded, grouped as "N2" in the current culture: 10.559 gives
        /// "10.55" where 10.559.ToString("N2") would give "10.56".
        /// </summary>
        public static string FormatarSemArredondar(this decimal valor) =>
            (decimal.Truncate(valor * 100) / 100).ToString("N2");
    }
}
