/*
 * Chooses the first or the last instalment due date; values start at 1, so
 * default(DataDoAgrupamentoEnum) is 0 and matches neither member.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public enum DataDoAgrupamentoEnum
    {
        [Description("Primeiro vencimento")]
        VencimentoPrimeiraParcela = 1,
        [Description("Último vencimento")]
        VencimentoUltimaParcela = 2,
    }
}
