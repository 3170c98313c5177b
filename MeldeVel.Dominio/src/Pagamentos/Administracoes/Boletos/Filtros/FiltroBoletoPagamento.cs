/*
 * Carries the criteria for searching boleto payments. The constructor sets all six list criteria
 * to empty lists, so callers can add ids straight away. Dates and strings start as null and ints
 * as 0.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public class FiltroBoletoPagamento
    {
        public FiltroBoletoPagamento()
        {
            FilialIds = new List<int>();
            SituacaoIds = new List<int>();
            StatusIds = new List<int>();
            TiposPagamento = new List<int>();
            ListaDeIds = new List<long>();
            Protocolos = new List<string>();
        }

        public List<int> FilialIds { get; set; }
        public DateTime? VencimentoInicio { get; set; }
        public DateTime? VencimentoTermino { get; set; }
        public string ParceiroCodigo { get; set; }
        /// <summary>
        /// These are non-nullable, so an unset contract, payment type, bank form or partner group
        /// reads as 0. The vencimento dates instead stay null when unset.
        /// </summary>
        public int ContratoCodigo { get; set; }
        public int TipoPagamento { get; set; }
        public int FormaPagamentoBanco { get; set; }
        public string CodigoBarras { get; set; }
        public string Projeto { get; set; }
        public List<int> SituacaoIds { get; set; }
        public List<int> StatusIds { get; set; }
        public List<int> TiposPagamento { get; set; }
        public List<long> ListaDeIds { get; set; }
        public List<string> Protocolos { get; set; }
        public bool PreencherCombos { get; set; }
        public int GrupoParceiro { get; set; }
    }
}
