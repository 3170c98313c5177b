/*
 * Codes for manual payment. Values 1 to 3 name a means (cash, transfer, cheque), and 4 to 6 name
 * an action (make, reverse, cancel a payment). Both sets share one numeric range, and each has a
 * Description label.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual
{
    public enum TipoDePagamentoManualEnum
    {
        [Description("Dinheiro")]
        Dinheiro = 1,
        [Description("Transferência")]
        Transferencia = 2,
        [Description("Cheque")]
        Cheque = 3,
        [Description("Efetuar Pagamento")]
        EfetuarPagamento = 4,
        [Description("Estornar Pagamento")]
        EstornarPagamento = 5,
        [Description("Cancelar Pagamento")]
        CancelarPagamento = 6
    }
}
