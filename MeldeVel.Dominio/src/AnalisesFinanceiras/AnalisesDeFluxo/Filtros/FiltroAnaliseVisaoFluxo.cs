using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// What an analysis asks for, built from a view; an empty list means no filter on that field.
    /// Agrupador and TipoAgrupador narrow it to one group when its lines are detailed.
    /// </summary>
    public class FiltroAnaliseVisaoFluxo
    {
        public int TipoFluxo { get; set; }
        public int TipoEntradaSaida { get; set; }
        public List<int> FilialIds { get; set; } = new List<int>();
        public List<string> CategoriasId { get; set; } = new List<string>();
        public List<string> ContasContabil { get; set; } = new List<string>();
        public List<int> ItemsFluxoIds { get; set; } = new List<int>();
        public List<int> StatusBoletoIds { get; set; } = new List<int>();
        public List<int> SituacaoBoletoIds { get; set; } = new List<int>();
        public List<string> ProjetoCodigos { get; set; } = new List<string>();
        public List<string> ContasParaDesconsiderar { get; set; } = new List<string>();
        public List<int> TiposDeDocumentos { get; set; } = new List<int>();
        public DateTime? DataInicio { get; set; }
        public DateTime? DataTermino { get; set; }
        public string Agrupador { get; set; }
        public TipoAgrupamentoFluxoFinanceiroEnum TipoAgrupador { get; set; }
    }
}
