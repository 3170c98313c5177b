/*
 * Holds the data of one installment in a renegotiation as a plain property bag with no validation
 * or computed totals. Properties marked SwaggerIgnore are left out of the Swagger schema. Only the
 * document type, the document and installment ids, and the fee, fine, interest and discount
 * amounts and percentages appear in generated API docs.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    using System;
    using Swashbuckle.AspNetCore.Annotations;

    public class RenegociacaoParcela
    {
        [SwaggerIgnore]
        public int Codigo { get; set; }

        [SwaggerIgnore]
        public int FilialId { get; set; }

        [SwaggerIgnore]
        public string CodigoParceiro { get; set; }

        [SwaggerIgnore]
        public string NomeParceiro { get; set; }

        public int TipoDocumento { get; set; }

        /// <summary>
        /// Takes the absolute value of TipoDocumento, so -13 and 13 both give 13; int.MinValue
        /// makes Math.Abs throw OverflowException.
        /// </summary>
        [SwaggerIgnore]
        public int TipoDoObjetoDoSap => Math.Abs(TipoDocumento);

        public int DocumentoId { get; set; }

        [SwaggerIgnore]
        public int SerialDaNf { get; set; }

        [SwaggerIgnore]
        public decimal ValorParcela { get; set; }

        public int ParcelaId { get; set; }

        [SwaggerIgnore]
        public DateTime DataDocumento { get; set; }

        [SwaggerIgnore]
        public DateTime DataVencimento { get; set; }

        [SwaggerIgnore]
        public int QuantidadeDiasAtraso { get; set; }

        /// <summary>
        /// These amounts and the four percentages below stay visible in the API schema, unlike the
        /// stored totals and display strings around them.
        /// </summary>
        public decimal ValorTaxa { get; set; }

        public decimal ValorMulta { get; set; }

        public decimal ValorJuros { get; set; }

        /// <summary>
        /// ValorTotal, ValorTotalParcela and ValorImpostoRetido are plain settable values; nothing
        /// in this class derives them from the fee, fine, interest or discount fields.
        /// </summary>
        [SwaggerIgnore]
        public decimal ValorTotal { get; set; }

        [SwaggerIgnore]
        public decimal ValorTotalParcela { get; set; }

        [SwaggerIgnore]
        public decimal ValorImpostoRetido { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal PercentualTaxa { get; set; }

        public decimal PercentualMulta { get; set; }

        public decimal PercentualJuros { get; set; }

        public decimal PercentualDesconto { get; set; }

        [SwaggerIgnore]
        public string LinhaDigitavel { get; set; }

        [SwaggerIgnore]
        public string FormaDePagamento { get; set; }

        [SwaggerIgnore]
        public int EmpresaId { get; set; }

        [SwaggerIgnore]
        public int ContratoId { get; set; }

        [SwaggerIgnore]
        public string NossoNumero { get; set; }

        [SwaggerIgnore]
        public string NumeroDeControle { get; set; }

        [SwaggerIgnore]
        public int RenegociacaoId { get; set; }

        [SwaggerIgnore]
        public int CodigoVendedor { get; set; }

        [SwaggerIgnore]
        public string MoedaCodigo { get; set; }

        /// <summary>
        /// The strings ending in Combo are separate settable values, not computed from the ids
        /// whose names they echo, such as EmpresaId or CodigoVendedor.
        /// </summary>
        [SwaggerIgnore]
        public string EmpresaCombo { get; set; }

        [SwaggerIgnore]
        public string FilialCombo { get; set; }

        [SwaggerIgnore]
        public string FormaDePagamentoCombo { get; set; }

        [SwaggerIgnore]
        public string TipoDocumentoCombo { get; set; }

        [SwaggerIgnore]
        public string VendedorCombo { get; set; }

        [SwaggerIgnore]
        public string ContratoCombo { get; set; }

        [SwaggerIgnore]
        public string ContaControle { get; set; }

        [SwaggerIgnore]
        public string ContaControleNome { get; set; }

        [SwaggerIgnore]
        public string BeneficiarioFinalNome { get; set; }

        /// <summary>
        /// Stored apart from ValorImpostoRetido; no relation between the two is enforced here.
        /// </summary>
        [SwaggerIgnore]
        public decimal ValorImpostoRetidoParcial { get; set; }
    }
}
