using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// Persistence of where the card terminals were in use.
    /// </summary>
    public interface ITodosOsEquipementoDeCartaoHistorico
    {
        /// <summary>
        /// The terminal's placement whose period (DataInicial to DataFinal, open when DataFinal is
        /// null) covers the whole of dataInicial to dataFinal, the latest first; null when none does.
        /// </summary>
        EquipamentoDeCartaoHistorico ObterPor(string numeroSerieTerminal, DateTime dataInicial, DateTime dataFinal);
    }
}
