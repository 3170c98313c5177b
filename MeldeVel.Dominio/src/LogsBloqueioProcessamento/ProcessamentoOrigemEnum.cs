/*
 * Enumerates the processing origins that record a processing block, each with a Portuguese
 * description.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.LogsBloqueioProcessamento
{
    public enum ProcessamentoOrigemEnum
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 of an unset field matches no named member.
        /// </summary>
        [Description("Processamento de extrato")]
        ProcessamentoExtrato = 1,

        [Description("Retorno de Cobrança")]
        ProcessamentoRetornoCobranca = 2,

        [Description("Retorno de Pagamento")]
        ProcessamentoRetornoPagamento = 3,

        [Description("API de Pagamento")]
        ProcessamentoApiPagamento = 4,

        [Description("Ordem de Pagamento")]
        ProcessamentoOrdemDePagamento = 5
    }
}
