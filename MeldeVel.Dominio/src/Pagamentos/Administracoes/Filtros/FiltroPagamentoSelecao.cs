/*
 * Carries the criteria for selecting payments: contract, partner code, payment and order types, an
 * optional due-date range, and lists of status and situation ids.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public class FiltroPagamentoSelecao
    {
        /// <summary>
        /// Both id lists start empty rather than null, so callers can add to or enumerate them
        /// without a null check.
        /// </summary>
        public FiltroPagamentoSelecao()
        {
            StatusIds = new List<int>();
            SituacaoIds = new List<int>();
        }
        public int ContratoCodigo { get; set; }
        public string ParceiroCodigo { get; set; }
        public int TipoPagamento { get; set; }
        public int TipoDaOrdemDePagamento { get; set; }
        public DateTime? VencimentoInicio { get; set; }
        public DateTime? VencimentoTermino { get; set; }
        public List<int> StatusIds { get; set; }
        public List<int> SituacaoIds { get; set; }
        public bool PreencherCombo { get; set; }
    }
}
