/*
 * Says whether the project comes from the contract or the instalment; NaoDefinido, at 0, is the
 * default and names neither source.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public enum OrigemDoProjetoEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,
        [Description("Através do Contrato")]
        OrigemContrato = 1,
        [Description("Através da Parcela")]
        OrigemParcela = 2
    }
}
