/*
 * Holds one installment's share in a proposal's allocation, with a computed net amount.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    using System;

    public class RenegociacaoParcelaRateio
    {
        public int Codigo { get; set; }

        public int DocumentoId { get; set; }

        public int TipoDocumento { get; set; }

        public int ParcelaId { get; set; }

        public decimal ValorParcela { get; set; }

        public decimal ValorTaxaParcela { get; set; }

        public decimal ValorMultaParcela { get; set; }

        public decimal ValorJurosParcela { get; set; }

        public decimal ValorDescontoParcela { get; set; }

        public int PropostaId { get; set; }

        public DateTime DataDocumento { get; set; }

        public decimal ValorImpostoRetido { get; set; }

        /// <summary>
        /// Adds installment, interest, fee and fine, then subtracts discount plus withheld tax; for
        /// example 100 + 2 + 1 + 3 - (5 + 1.5) = 99.5. Negative results are not prevented.
        /// </summary>
        public decimal ValoLiquido => ValorParcela + ValorJurosParcela + ValorTaxaParcela + ValorMultaParcela - (ValorDescontoParcela + ValorImpostoRetido);
    }
}
