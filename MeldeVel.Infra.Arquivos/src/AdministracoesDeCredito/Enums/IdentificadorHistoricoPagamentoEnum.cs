/*
 * Selects a payment-history category, each member carrying a Portuguese label; zero, the default
 * of an unset field, means not informed.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum IdentificadorHistoricoPagamentoEnum
    {
        [Description("Não Informado")]
        NaoInforado = 0,
        [Description("Compromissos Ativos")]
        CompromissosAtivos = 1,
        [Description("Contratos Ativos")]
        ContratosAtivos = 2,
        [Description("Pontualidade de Pagamentos")]
        PontualidadeDePagamentos = 3,
        [Description("Vencimentos Abertos")]
        VencimentosAbertos = 4
    }
}
