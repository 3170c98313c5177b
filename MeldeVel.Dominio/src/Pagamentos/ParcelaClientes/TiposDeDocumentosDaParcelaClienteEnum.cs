/*
 * Customer-installment document types with explicit, non-contiguous codes, including Nenhum as 0
 * and Outros as -1.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes;

public enum TiposDeDocumentosDaParcelaClienteEnum
{
    Nenhum = 0,
    NotaFiscalDeSaida = 13,
    NotaFiscalDeSaidaDev = 14,
    LancamentoContabilManualDePagamento = 30,
    RecebimentoPorConta = 24,
    AdiantamentoDeCliente = 203,
    Outros = -1
}
