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
        Cheque = 3
    }
}
