/*
 * Carries the criteria for searching payment orders: a contract, a set of status ids and an
 * optional date range.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros
{
    public class FiltroOrdemDePagamento
    {
        public FiltroOrdemDePagamento()
        {
            // Starts empty, so callers can add ids without checking for null.
            StatusIds = new List<int>();
        }

        public int ContratoId { get; set; }
        public List<int> StatusIds { get; set; }

        public DateTime? dataDaOrdemIni { get; set; }
        public DateTime? dataDaOrdemFim { get; set; }
        
        public bool PreencherCombo { get; set; }
    }
}
