using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Whether a card contract is in use.
    /// </summary>
    public enum StatusDoContratoEnum
    {
        [Description("Inativo")]
        Inativo = 0,

        [Description("Ativo")]
        Ativo = 1
    }
}
