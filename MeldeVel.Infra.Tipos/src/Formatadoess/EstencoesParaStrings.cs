namespace MeldeVel.Infra.Tipos.Formatadoess
{
    public static class EstencoesParaStrings
    {
        /// <summary>
        /// "1234.56" becomes "1234,56", so that amounts sent with a point read right in the
        /// Brazilian culture.
        /// </summary>
        public static string TrocarPontoPorVirgula(this string valor) => valor?.Replace('.', ',');
    }
}
