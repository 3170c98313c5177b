/*
 * Maps one payment order to the IV_IB_OrdemDePagamento table through LinqToDB attributes. Only
 * [Column] properties are read and written by the mapping; [NotColumn] properties such as
 * descriptions, totals and the linked payments hold values only when other code sets them. Status
 * and TipoDePagamentoEnum are enum views over the int columns StatusId and TipoDePagamentoId.
 */
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    [Table("IV_IB_OrdemDePagamento")]
    public class OrdemDePagamento
    {
        public OrdemDePagamento()
        {
            // Pagamentos starts as an empty list rather than null, so callers can add to it or
            // iterate it right after construction; the mapping never fills it.
            Pagamentos = new List<PagamentoDaOrdemDePagamento>();
        }

        /// <summary>
        /// IsIdentity means the database assigns Codigo on insert, so a new order keeps 0 until it
        /// is stored.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int CodigoDoContratoBancario { get; set; }

        [NotColumn]
        public string ContratoDescricao { get; set; }

        [Column]
        public string NomeDoArquivo { get; set; }

        [Column]
        public DateTime DataDeCriacao { get; set; }

        [NotColumn]
        public StatusDaOrdemDePagamentoEnum Status
        {
            // Casting does not validate: a stored StatusId with no matching enum member yields an
            // undefined enum value instead of an exception.
            get => (StatusDaOrdemDePagamentoEnum)StatusId;
            set => StatusId = (int)value;
        }
        /// <summary>
        /// This int is the value actually persisted in the "Status" column; setting Status writes
        /// through to it.
        /// </summary>
        [Column("Status")]
        public int StatusId { get; set; }

        [NotColumn]
        public string StatusDescricao { get; set; }

        [Column]
        public string UsuarioDescricao { get; set; }

        [Column]
        public int CodigoDoUsuario { get; set; }

        [NotColumn]
        public List<PagamentoDaOrdemDePagamento> Pagamentos { get; set; } //Vinculados

        [Column]
        public bool Aprovado { get; set; }

        [Column]
        public string Motivo { get; set; }

        [Column]
        public int TotalAssinaturas { get; set; }

        /// <summary>
        /// Like ValorTotalPagamentos and QuantidadeDeTitulos, this total is never stored or loaded
        /// by the mapping.
        /// </summary>
        [NotColumn]
        public decimal ValorTotal { get; set; }

        [Column]
        public DateTime? DataArquivo { get; set; }

        [Column]
        public bool ErroProcessoVan { get; set; }

        [Column]
        public string LogProcessoVan { get; set; }

        [Column]
        public int TipoDePagamentoId { get; set; }

        [NotColumn]
        public string TipoDePagamentoDescricao { get; set; }

        [NotColumn]
        public TipoDaOrdemDePagamentoEnum TipoDePagamentoEnum
        {
            // Same pattern as Status: the enum is only a view over TipoDePagamentoId, which is the
            // stored column.
            get => (TipoDaOrdemDePagamentoEnum)TipoDePagamentoId;
            set => TipoDePagamentoId = (int)value;
        }

        [Column]
        public bool PermitirRiscoSacado { get; set; }

        [Column]
        public string NumeroDaNota { get; set; }

        [Column]
        public string SerieStr { get; set; }

        [NotColumn]
        public int QuantidadeDeTitulos { get; set; }

        [NotColumn]
        public decimal ValorTotalPagamentos { get; set; }

    }
}
