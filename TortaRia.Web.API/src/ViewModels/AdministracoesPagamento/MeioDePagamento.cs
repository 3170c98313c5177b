/*
 * Describes a chosen payment method as flat values: type, slip segment and bank form codes, due
 * and payment dates, total, project restriction, bank, contract, beneficiary and a no-value flag.
 */
using System;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class MeioDePagamento
    {
        public int TipoDePagamento { get; set; }
        public int SegmentoDoBoleto { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public DateTime Vencimento { get; set; }
        public DateTime DataDePagamento { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public bool RestrigirProjeto { get; set; }
        public string Projeto { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        /// <summary>
        /// TipoDePagamentoBanco and tipoDePagamentoBancoEnum are separate ints whose names differ
        /// in wording and case. Nothing here keeps them equal.
        /// </summary>
        public int tipoDePagamentoBancoEnum { get; set; }
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public bool BoletoSemValor { get; set; }
    }
}
