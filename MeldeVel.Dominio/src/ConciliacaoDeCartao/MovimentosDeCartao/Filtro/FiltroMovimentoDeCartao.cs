/*
 * Carries filter criteria for card movement queries as settable properties; nothing in this class
 * applies them. Nullable dates let a start or end bound stay unset, lists start empty, and Origem
 * and the enum property keep their type defaults unless assigned.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    public class FiltroMovimentoDeCartao
    {
        /// <summary>
        /// Every list starts empty rather than null, so callers can add ids or iterate without null
        /// checks; a setter can still replace a list with null.
        /// </summary>
        public FiltroMovimentoDeCartao()
        {
            ContratoIds = new List<int>();
            DepositoIds = new List<int>();
            FilialIds = new List<int>();
            ImportacaoLinhaIds = new List<int>();
            LancamentoContabilIds = new List<int>();
            StatusIds = new List<int>();
            TipoDeMovimentos = new List<int>();
            QuantidadeDeRegistros = 0;
        }

        public string ConsolidadorCodigo { get; set; }
        public List<int> ContratoIds { get; set; }
        public DateTime? DataTransacaoInicio { get; set; }
        public DateTime? DataTransacaoTermino { get; set; }
        public DateTime? DataDebitoCreditoInicio { get; set; }
        public DateTime? DataDebitoCreditoTermino { get; set; }
        public DateTime? DataVencimentoInicio { get; set; }
        public DateTime? DataVencimentoTermino { get; set; }
        public List<int> DepositoIds { get; set; }
        public List<int> FilialIds { get; set; }
        public List<int> ImportacaoLinhaIds { get; set; }
        public List<int> LancamentoContabilIds { get; set; }
        public string Operadora { get; set; }
        /// <summary>
        /// No initializer, so Origem is 0 unless a caller sets it.
        /// </summary>
        public int Origem { get; set; }
        public List<int> StatusIds { get; set; }
        public List<int> TipoDeMovimentos { get; set; }

        public ProcessoConciliacaoServicoEnum ProcessoConciliacaoServicoEnum { get; set; }

        /// <summary>
        /// Starts at 0, as set in the constructor; this class puts no limit or meaning on the
        /// value.
        /// </summary>
        public int QuantidadeDeRegistros { get; set; }
    }
}
