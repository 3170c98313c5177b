using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Situation of a payment slip in the bank flow (OBOE U_SituacaoDoBoleto, table BoletoSituacao).
    /// </summary>
    public enum BoletoSituacao
    {
        [Description("Aguardando Aprovação")]
        AguardandoAprovacao = -1,
        [Description("Gerado")]
        Gerado = 1,
        [Description("Remessa")]
        Remessa = 2,
        [Description("Agendado")]
        Agendado = 3,
        [Description("Liquidado")]
        Liquidado = 4,
        [Description("Rejeitado")]
        Rejeitado = 5,
        [Description("Cancelado")]
        Cancelado = 6,
        [Description("Vinculado OP")]
        VinculadoOp = 7,
        [Description("Estorno")]
        Estorno = 8,
        [Description("Em Processamento")]
        EmProcessamento = 9,
        [Description("Aguardando Liberação")]
        AguardandoLiberacao = 11
    }
}
