/*
 * Flat data shape for one boleto: its identifiers, partner, amounts, due and payment dates,
 * digitable line, Pix QR code and status, all exposed as plain properties.
 */
using System;

namespace TortaRia.Servico.API.Auxiliares
{
    public class BoletoDto
    {
        public int Id { get; set; }
        public string NossoNumero { get; set; }
        public int NotaFiscal { get; set; }
        public int NumeroDaParcela { get; set; }
        /// <summary>
        /// Held as text, unlike the TipoDeDocumentoDeBoletoEnum used elsewhere;
        /// ConverteTipoDeDocumento maps between the two forms.
        /// </summary>
        public string TipoDeDocumento { get; set; }
        public string CodigoDoParceiro { get; set; }
        public string NomeDoParceiro { get; set; }
        public decimal ValorDoBoleto { get; set; }
        public DateTime DataDoVencimento { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public decimal ValorDeAbatimento { get; set; }
        public decimal ValorDeJuros { get; set; }
        public decimal ValorDeMulta { get; set; }
        public string LinhaDigitavel { get; set; }
        /// <summary>
        /// StatusId and SituacaoId are two separate numeric codes, and StatusDescricao carries
        /// readable text alongside them.
        /// </summary>
        public int StatusId { get; set; }
        public int SituacaoId { get; set; }
        public string LinkUrl { get; set; }
        public string StatusDescricao { get; set; }
        public string TipoCobranca { get; set; }
        public string SerialDaNf { get; set; }
        public string QrCodePix { get; set; }
        /// <summary>
        /// Unlike DataDoVencimento, this and DataDoDocumento are nullable, so they may be absent.
        /// </summary>
        public DateTime? DataDoPagamento { get; set; }
        public string InscricaoParceiro { get; set; }
        public DateTime? DataDoDocumento { get; set; }
        public string InformacaoCobranca { get; set; }
        public string ObservacoesCobranca { get; set; }
    }
}
