using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// What an analysis run returns; only the list of the view's kind of analysis is filled.
    /// </summary>
    public class RetornoAnaliseDoFluxo
    {
        public int Agrupamentos { get; set; }
        public TipoIntervaloFluxoFinanceiroEnum TipoPeriodo { get; set; }
        public List<string> NomesPeriodo { get; set; } = new List<string>();
        public List<AnaliseVisaoFluxoAgrupado> AnalisesVisaoFluxoAgrupado { get; set; } = new List<AnaliseVisaoFluxoAgrupado>();
        public List<AnaliseVisaoFluxoComparacao> AnalisesVisaoFluxoComparacao { get; set; } = new List<AnaliseVisaoFluxoComparacao>();
        public List<AnaliseVisaoFluxoDetalhada> AnalisesVisaoFluxoDetalhada { get; set; } = new List<AnaliseVisaoFluxoDetalhada>();
    }
}
