/*
 * Direction of a statement operation: 0 none, 1 debit, 2 credit, with display labels.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoTipoOperacaoEnum
    {
        [Description("Nenhuma")]
        Nenhuma = 0,
        [Description("Débito")]
        Debito = 1,
        [Description("Crédito")]
        Credito = 2
    }
}
