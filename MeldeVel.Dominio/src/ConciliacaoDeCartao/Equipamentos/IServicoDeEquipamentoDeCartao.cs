using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// The card terminals and where each was in use.
    /// </summary>
    public interface IServicoDeEquipamentoDeCartao
    {
        /// <summary>
        /// The terminal's placement over the period, or null when it has none.
        /// </summary>
        EquipamentoDeCartaoHistorico ObterHistoricoPor(string numeroSerieTerminal, DateTime dataInicial, DateTime dataFinal);
    }
}
