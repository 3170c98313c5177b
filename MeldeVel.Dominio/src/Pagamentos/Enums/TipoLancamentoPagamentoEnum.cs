/*
 * Payment posting types with Description texts for display; NaoConfigurado is value 0, so it is
 * what an unset field holds.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Enums
{
    public enum TipoLancamentoPagamentoEnum
    {
        [Description("Não Configurado")]
        NaoConfigurado,
        [Description("Liquidação Mútuo")]
        LiquidacaoMutuo,
        [Description("Contas a Pagar")]
        ContasPagar,
        [Description("Risco Sacado")]
        RiscoSacado
    }
}
