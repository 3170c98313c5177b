/*
 * Describes one installment of a renegotiation proposal: its amount, due date, payment method and
 * boleto flag, with its allocation lines kept in ParcelasRateio.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    using System;
    using System.Collections.Generic;
    using Swashbuckle.AspNetCore.Annotations;

    public class RenegociacaoProposta
    {
        public RenegociacaoProposta()
        {
            // Starting with an empty list lets callers add allocation lines without a null check,
            // though the public setter can still replace it, even with null.
            this.ParcelasRateio = new List<RenegociacaoParcelaRateio>();
        }

        [SwaggerIgnore]
        public int Codigo { get; set; }

        public int ParcelaId { get; set; }

        [SwaggerIgnore]
        public string ParcelaDesc { get; set; }

        public decimal ValorParcela { get; set; }

        public DateTime DataVencimento { get; set; }

        public string CodigoFormaDePgto { get; set; }

        public int GerarBoleto { get; set; }

        [SwaggerIgnore]
        public int RenegociacaoId { get; set; }

        /// <summary>
        /// With an internal setter, only code in this assembly can fill these display strings,
        /// while any caller can read them.
        /// </summary>
        [SwaggerIgnore]
        public string GerarBoletoCombo { get; internal set; }

        [SwaggerIgnore]
        public string FormaDePgtoCombo { get; internal set; }

        /// <summary>
        /// Kept as a string here, while RenegociacaoParcela and RenegociacaoParcelaRateio hold
        /// DocumentoId as an int.
        /// </summary>
        [SwaggerIgnore]
        public string DocumentoId { get; set; }

        [SwaggerIgnore]
        public List<RenegociacaoParcelaRateio> ParcelasRateio { get; set; }

        [SwaggerIgnore]
        public decimal ValorParcelaSemEncargos { get; set; }

        [SwaggerIgnore]
        public string NossoNumero { get; set; }

        [SwaggerIgnore]
        public string NumeroDeControle { get; set; }

        [SwaggerIgnore]
        public int LancamentoEncargosId { get; set; }
    }
}
