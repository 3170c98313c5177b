/*
 * Groups bank codes by country, with one class of const strings per country. Strings keep leading
 * zeros such as "016" that an integer would drop. The same bank can carry different codes in
 * different countries: CITIBANK is "033" in Chile and "388" in the United States. A code is
 * therefore only meaningful together with its country class.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class CodigosDosBancos_Argentina
    {
        public const string BANCO_CITIBANK = "016";
    }

    public class CodigosDosBancos_Chile
    {
        public const string CITIBANK = "033";
        public const string SANTANDER = "035";
        public const string SANTANDERPAG2 = "037";
    }

    public class CodigosDosBancos_Colombia
    {
        public const string CITIBANK = "009";
        public const string SANTANDER = "065";
    }

    public class CodigosDosBancos_Espanha
    {
        public const string CITIBANK = "899";
    }

    public class CodigosDosBancos_EstadosUnidos
    {
        public const string BANCO_JPMORGAN = "363";
        public const string CITIBANK = "388";
    }

    public class CodigosDosBancos_Franca
    {
        public const string CITIBANK = "999";
    }

    public class CodigosDosBancos_Holanda
    {
        public const string CITIBANK = "799";
    }

    public class CodigosDosBancos_Mexico
    {
        public const string CITIBANAMEX = "002";
        public const string SANTANDERMEXICO = "0003";
        public const string SANTANDERPAG = "014";
    }

    public class CodigosDosBancos_ReinoUnido
    {
        public const string CITIBANK = "499";
    }
}
