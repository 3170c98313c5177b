/*
 * Carries the search criteria for payment returns: a contract, a list of status ids, an optional
 * order-date range, and a flag for filling a combo.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros
{
    using System;
    using System.Collections.Generic;

    public class FiltroRetornoDePagamento
    {

        public FiltroRetornoDePagamento()
        {
            // StatusIds starts as an empty list rather than null, so callers can add to it
            // directly.
            StatusIds = new List<int>();
        }

        public int ContratoId { get; set; }
        public List<int> StatusIds { get; set; }
        public DateTime? dataDaOrdemIni { get; set; }
        public DateTime? dataDaOrdemFim { get; set; }
        public bool PreencherCombo { get; set; }
    }
}
