using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Status of a payment slip; stored as one letter in OBOE.BoeStatus (see Boleto.BoeStatusEnum).
    /// </summary>
    public enum BoletoStatus
    {
        [Description("Gerado")]
        Gerado = 1,
        [Description("Pago")]
        Pago = 2,
        [Description("Cancelado")]
        Cancelado = 3,
        [Description("Não Autorizado")]
        NaoAutorizado = 4
    }
}
