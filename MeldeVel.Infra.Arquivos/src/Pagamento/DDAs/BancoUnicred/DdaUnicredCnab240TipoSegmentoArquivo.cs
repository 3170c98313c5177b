/*
 * String constants for this bank's CNAB 240 DDA files: the same G, H and Y detail segment letters
 * as the generic CNAB 240 class, plus two-digit optional record codes.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred
{
    public static class DdaUnicredCnab240TipoSegmentoArquivo
    {
        public const string RegistroDetalheG = "G";
        public const string RegistroDetalheH = "H";
        public const string RegistroDetalheY = "Y";

        public const string RegistroOpcionalPagador = "03";
        public const string RegistroOpcionalNotaFiscal = "51";
        public const string RegistroOpcionalNotaFiscalAdicional = "52";
        public const string RegistroOpcionalTipoDePagamento = "53";
    }
}
