/*
 * Numbers the situations a payment slip can be in, each with a Description attribute holding its
 * Portuguese label. The numbers are the stored codes, so renumbering a member would change how
 * saved slips read.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Situation of a payment slip in the bank flow (OBOE U_SituacaoDoBoleto, table BoletoSituacao): the codes of the
    /// field's valid values and of the table's rows.
    /// </summary>
    public enum BoletoSituacao
    {
        /// <summary>
        /// The only negative code, kept apart from the run 1 to 16; no member has 0, so a default
        /// value matches none.
        /// </summary>
        [Description("Aguardando Aprovação")]
        AguardandoAprovacao = -1,
        /// <summary>
        /// The batch transfer grouping gives every new forecast this situation.
        /// </summary>
        [Description("Gerado")]
        Gerado = 1,
        [Description("Remessa")]
        Remessa = 2,
        [Description("Agendado")]
        Agendado = 3,
        [Description("Rejeitado")]
        Rejeitado = 4,
        [Description("Liquidado")]
        Liquidado = 5,
        [Description("Cancelado")]
        Cancelado = 6,
        [Description("Vinculado OP")]
        VinculadoOp = 7,
        [Description("Estorno")]
        Estorno = 8,
        [Description("Em Processamento")]
        EmProcessamento = 9,
        [Description("Aguardando Assinatura")]
        AguardandoAssinatura = 10,
        [Description("Aguardando Liberação")]
        AguardandoLiberacao = 11,
        [Description("Antecipado")]
        Antecipado = 12,
        [Description("Baixado Devido a Arquivos em Duplicidade")]
        BaixadoDevidoAArquivosEmDuplicidade = 13,
        [Description("Rateio")]
        Rateio = 14,
        [Description("Não Foi Lido pelo Contas a Pagar")]
        NaoFoiLidoPeloContasAPagar = 15,
        [Description("Pronto para Enviar")]
        ProntoParaEnviar = 16
    }
}
