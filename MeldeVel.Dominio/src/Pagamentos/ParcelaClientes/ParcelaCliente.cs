/*
 * Carries one customer instalment as the query fills it. Two read-only views derive typed values
 * from raw codes, so changing the document type or the status means setting
 * CodigoDoTipoDeDocumento or CodigoDoStatusDaParcela.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes
{
    /// <summary>
    /// An open instalment of a customer document (invoice, manual entry or customer advance), read
    /// from the customer instalments query; a transfer to a customer pays it back.
    /// </summary>
    public class ParcelaCliente
    {
        public int NumeroInterno { get; set; }
        public int NumeroDocumento { get; set; }
        public int NumeroManual { get; set; }
        public int NumeroNota { get; set; }
        public int CodigoDoTipoDeDocumento { get; set; }
        /// <summary>
        /// Unchecked cast with no setter: a code that matches no
        /// TiposDeDocumentosDaParcelaClienteEnum member passes through unchanged.
        /// </summary>
        public TiposDeDocumentosDaParcelaClienteEnum TipoDeDocumento => (TiposDeDocumentosDaParcelaClienteEnum)CodigoDoTipoDeDocumento;
        public string DescricaoTipoDeDocumento { get; set; }
        public string CodigoCliente { get; set; }
        public string NomeCliente { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataDocumento { get; set; }
        public decimal TotalNota { get; set; }
        public int NumeroDaParcela { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal SaldoParcela { get; set; }
        /// <summary>
        /// Filled as given; it is not computed here from ValorParcela or SaldoParcela.
        /// </summary>
        public decimal TotalAPagar { get; set; }
        public int CodigoDaFilial { get; set; }
        public string FilialDescricao { get; set; }
        public string FilialCombo { get; set; }
        public string CodigoDoStatusDaParcela { get; set; }
        /// <summary>
        /// Only the exact text "Fechado" gives Fechado; null, "fechado" or any other code reads as
        /// Aberto.
        /// </summary>
        public StatusDaParcelaCliente Status => CodigoDoStatusDaParcela == nameof(StatusDaParcelaCliente.Fechado) ? StatusDaParcelaCliente.Fechado : StatusDaParcelaCliente.Aberto;
        public string Observacao { get; set; }
        public string Projeto { get; set; }
        public decimal TaxaMoeda { get; set; }
        public string Moeda { get; set; }
        /// <summary>
        /// Raw text; Status does not read it.
        /// </summary>
        public string CodigoBloqueioPagamento { get; set; }
        public int TransacaoId { get; set; }
        public string ChaveDeAcesso { get; set; }
    }
}
