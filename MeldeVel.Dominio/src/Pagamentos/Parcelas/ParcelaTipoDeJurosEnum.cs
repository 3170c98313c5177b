/*
 * Lists the interest kinds a parcela can have, and gives each one a display label through its
 * Description attribute.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Parcelas;

public enum ParcelaTipoDeJurosEnum
{
    /// <summary>
    /// Values are implicit, running from 0 here to 4 for SemJuros, so inserting or reordering
    /// members renumbers them.
    /// </summary>
    [Description("Juros Manual")]
    JurosManual,

    [Description("Juros ao Dia")]
    JurosAoDia,
    [Description("Juros ao Mês")]
    JurosAoMes,
    [Description("Juros Pré/Pós")]
    JurosPrePos,
    [Description("Sem Juros")]
    SemJuros
}
