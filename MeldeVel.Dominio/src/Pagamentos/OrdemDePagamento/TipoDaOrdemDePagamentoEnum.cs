/*
 * Lists payment-order types with explicit values 0 to 3 and Description display text;
 * IServicoDeOrdemDePagamento uses InclusaoDePagamento as its default.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento;

public enum TipoDaOrdemDePagamentoEnum
{
    [Description("Nenhum")]
    Nenhum = 0,

    [Description("Inclusão Pagamento")]
    InclusaoDePagamento = 1,

    [Description("Exclusão Pagamento")]
    ExclusaoDePagamento = 2,

    [Description("Inclusão Pagamento Online")]
    InclusaoDePagamentoOnline = 3
}
