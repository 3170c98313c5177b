/*
 * Assigns explicit, non-sequential int codes; NotaFiscalDeSaidaDev, listed last, has the smallest
 * nonzero code, 14.
 */
namespace MeldeVel.Dominio.Sbo.AnexosDocumentos
{
    public enum TipoDocumentoEnum
    {
        Nenhum = 0,
        NotaFiscalDeEntrada = 18,
        NotaFiscalDeEntradaDev = 19,
        LancamentoContabilManualDePagamento = 30,
        ContasAPagar = 46,
        AdiantamentoDeFornecedor = 204,
        NotaFiscalDeSaidaDev = 14
    }
}
