using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// The number a contract matches card receipts by.
    /// </summary>
    public enum TipoDeIdentificadorDeComprovanteEnum
    {
        [Description("TEF/NSU")]
        Tefs = 0,

        [Description("Número da Autorização")]
        NumeroDaAutorizacao = 1,

        [Description("Número do TID")]
        NumeroDoTid = 2
    }
}
