/*
 * Each matching option carries a Description attribute with a readable Portuguese label; the
 * numbers are explicit, so stored values stay fixed if members are reordered.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Field used to match a webhook notice to its collection slip.
    /// </summary>
    public enum TipoIdentificadoWebHookTituloEnum
    {
        /// <summary>
        /// Zero, so a field left unset reads as NaoInformado.
        /// </summary>
        [Description("Não informado")]
        NaoInformado = 0,
        [Description("Número de Controle")]
        NumeroDeControle = 1,
        [Description("Nosso Número")]
        NossoNumero = 2,
        [Description("Identificador TxId")]
        IdentificadorTxId = 3,
        [Description("Identificador de Recorrencia")]
        IdentificadorRecorrencia = 4,
        [Description("Recorrencia com Número de Controle")]
        RecorrenciaComNumeroDeControle = 5,

        [Description("Seu Número")]
        SeuNumero = 6,

        [Description("Identificador da Recorrência PIX")]
        RecorrenciaPixId = 7,

        /// <summary>
        /// Highest value; a new option takes the next explicit number.
        /// </summary>
        [Description("Dados Simulados")]
        DadosSimulados = 8
    }
}
