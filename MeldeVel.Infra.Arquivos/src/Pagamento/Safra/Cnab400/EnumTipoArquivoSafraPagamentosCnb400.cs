/*
 * Holds Safra CNAB 400 payment constants: whether a file is a shipment (Remessa, 1) or a return
 * (Retorno, 2), the one-letter entry types, and the short payment-type codes, all kept as strings.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400
{
    public enum EnumTipoArquivoSafraPagamentosCnb400
    {
        Remessa = 1,
        Retorno = 2
    }

    public static class TiposDeEntrada
    {
        public const string DIGITACAO = "D";
        public const string LEITORA = "L";
    }

    public static class TiposDePagamentosSafraCnb400
    {
        public const string Doc = "DOC";
        public const string Cc = "CC";
        public const string Ted = "TED";
        public const string Cab = "CAB";
        public const string Chq = "CHQ";
        public const string Cob = "COB";
        public const string Pix = "PIX";
    }
}
