/*
 * String constants naming the CNAB 240 DDA detail segment letters G, H and Y.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240
{
    public static class DdaCnab240TipoSegmentoArquivo
    {
        public const string RegistroDetalheG = "G";
        public const string RegistroDetalheH = "H";
        public const string RegistroDetalheY = "Y";
    }
}
