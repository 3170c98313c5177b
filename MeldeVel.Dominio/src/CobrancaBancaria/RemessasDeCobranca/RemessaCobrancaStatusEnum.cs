using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// State of a remittance, stored as its number (the old add-on's values); Todos is only a
    /// filter value meaning any state.
    /// </summary>
    public enum RemessaCobrancaStatusEnum
    {
        [Description("Todos")]
        Todos = -1,
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Em Aberto")]
        EmAberto = 1,
        [Description("Processada")]
        Processada = 2,
        [Description("Cancelada")]
        Cancelada = 3
    }
}
