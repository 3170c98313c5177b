/*
 * Document kinds backing a payment, contiguous 0 to 5.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTiposDeDocumentoGenerico
    {
        NotaFiscalFatura = 0,
        Fatura = 1,
        NotaFiscal = 2,
        Duplicata = 3,
        Outros = 4,
        Tributos = 5
    }
}
