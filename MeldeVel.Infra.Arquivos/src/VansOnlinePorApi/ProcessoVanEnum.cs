/*
 * Lists numbered kinds of VAN process, each with a Portuguese display text in a Description
 * attribute that can be read by reflection.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// VAN process kinds; 6 and 8 resend or fetch earlier files instead of regular traffic.
    /// </summary>
    public enum ProcessoVanEnum
    {
        /// <summary>
        /// Zero is the value an unset field of this enum holds, so an uninitialized process reads
        /// as NaoInformado. The explicit numbers keep each member's value fixed even if members are
        /// reordered.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Envio de Cobrança")]
        EnvioCobranca = 1,
        [Description("Retorno de Cobrança")]
        RetornoCobranca = 2,
        [Description("Envio de Pagamento")]
        EnvioPagamento = 3,
        [Description("Retorno de Pagamento")]
        RetornoPagamento = 4,
        [Description("Retorno de Extrato")]
        RetornoExtrato = 5,
        [Description("Redisponibilizar Arq. Download")]
        RedisponibilizarDownload = 6,
        [Description("Retorno de DDA")]
        RetornoDda = 7,
        [Description("Arquivo Baixado do Backup")]
        ArquivoDoBackup = 8,
        [Description("Obter Crédito")]
        ObterCredito = 9,
    }
}
