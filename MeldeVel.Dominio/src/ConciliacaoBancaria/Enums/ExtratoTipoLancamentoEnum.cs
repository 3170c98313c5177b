/*
 * Lists the kinds of entry a statement line can produce, each with a Description label for
 * display.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoTipoLancamentoEnum
    {
        [Description("Nenhum")]
        Nenhum,
        /// <summary>
        /// No member has an explicit value, so numbering runs from Nenhum 0 to
        /// NaoIdentificadoParceiro 8; reordering or inserting changes stored numbers.
        /// </summary>
        [Description("Pré-Lançamento Contábil")]
        PreLancamentoContabil,
        [Description("Lançamento Contábil")]
        LancamentoContabil,
        [Description("Lançamento Manual")]
        LancamentoManual,
        [Description("Pre-Lançamento Manual")]
        PreLancamentoManual,
        [Description("Liquidar Contas a Receber")]
        LiquidarContasAReceber,
        [Description("Gerar Contas A Receber")]
        GerarContasAReceber,
        [Description("Gerar Contas A Pagar")]
        GerarContasAPagar,
        [Description("Parceiro Não Identificado")]
        NaoIdentificadoParceiro
    }
}
