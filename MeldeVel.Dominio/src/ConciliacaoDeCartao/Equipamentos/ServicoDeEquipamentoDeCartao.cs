using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// The card terminals' placements, read by serial number and period.
    /// </summary>
    public class ServicoDeEquipamentoDeCartao : IServicoDeEquipamentoDeCartao
    {
        private readonly ITodosOsEquipementoDeCartaoHistorico _todosOsEquipementoDeCartaoHistorico;

        public ServicoDeEquipamentoDeCartao(ITodosOsEquipementoDeCartaoHistorico todosOsEquipementoDeCartaoHistorico)
        {
            _todosOsEquipementoDeCartaoHistorico = todosOsEquipementoDeCartaoHistorico;
        }

        public EquipamentoDeCartaoHistorico ObterHistoricoPor(string numeroSerieTerminal, DateTime dataInicial, DateTime dataFinal)
        {
            // A movement with no terminal has no placement.
            if (string.IsNullOrWhiteSpace(numeroSerieTerminal))
                return null;

            return _todosOsEquipementoDeCartaoHistorico.ObterPor(numeroSerieTerminal.Trim(), dataInicial.Date, dataFinal.Date);
        }
    }
}
