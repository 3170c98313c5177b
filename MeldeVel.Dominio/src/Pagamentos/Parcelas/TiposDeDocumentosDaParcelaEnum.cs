/*
 * Installment document types with mixed explicit codes, some hexadecimal and some negative.
 * TaxPayment, ContaAReceber and ContaRecebido have no initializer, so they follow
 * NotaFiscalDeSaidaDev as 15, 16 and 17.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas;

public enum TiposDeDocumentosDaParcelaEnum
{
    Nenhum                         = 0x0,
    SaldoInicial                   = -2,
    OutrosPagamentos               = -4,
    JurosJuridico                  = -5,
    NotaFiscalServico              = -6,
    NotaFiscalDeEntrada            = 0x12,
    NotaFiscalDeEntradaDev         = 0x13,

    AdiantamentoDeFornecedor       = 204,
    LancamentoContabilManualDePagamento =    0x1E,
    NotaFiscalDeSaidaDev =14,
    TaxPayment,
    ContaAReceber,
    ContaRecebido,
    PrestacaoDeContas = -3,
    NaoIdenticado = -1,
    Pedido = 22,

}
