/*
 * Santander tax identification codes as strings; GPS, DARF normal, DARF simple and GARE ICMS SP
 * reuse the form numbers in SantanderPag240EnumFormasPagamento: 17, 16, 18, 22.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.CNAB240.Registros
{
    public static class IdentificacaoTributosSantander
    {
        public const string N1Gps = "17";
        public const string N2DarfNormal = "16";
        public const string N3DarfSimples = "18";
        public const string N4GareIcmsSp = "22";
        public const string N5IPVA = "25";
        public const string N6DpvatSpRsMg = "27";
        public const string N7Licenciamento = "26";
    }
}
