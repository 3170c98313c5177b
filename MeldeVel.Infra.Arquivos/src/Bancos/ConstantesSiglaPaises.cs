/*
 * Two-letter country codes in ISO 3166-1 alpha-2 form, held as const strings. The United Kingdom
 * entry is "GB", not "UK", as that standard defines it.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class ConstantesSiglaPaises
    {
        public const string BRASIL = "BR";
        public const string ARGENTINA = "AR";
        public const string CHILE = "CL";
        public const string PERU = "PE";
        public const string COLOMBIA = "CO";
        public const string BOLIVIA = "BO";
        public const string MEXICO = "MX";
        public const string ESTADOS_UNIDOS = "US";
        public const string REINO_UNIDO = "GB";
        public const string FRANCA = "FR";
        public const string ESPANHA = "ES";
        public const string HOLOANDA = "NL";
    }
}
