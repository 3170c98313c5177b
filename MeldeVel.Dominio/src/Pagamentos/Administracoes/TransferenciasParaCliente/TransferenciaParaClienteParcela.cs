/*
 * Maps one instalment row of the IV_IB_TransferenciaParaClienteParcela table through LinqToDB
 * attributes. Each Column member is read and written under the given column name, while NotColumn
 * members are derived or display-only. Document type and status are stored as a raw int and a raw
 * string and turned into enums on read, so queries must filter on the stored columns, not on the
 * derived properties.
 */
using System;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    /// <summary>
    /// A customer instalment paid back by a transfer to the customer.
    /// </summary>
    [Table(Name = "IV_IB_TransferenciaParaClienteParcela")]
    public class TransferenciaParaClienteParcela
    {
        /// <summary>
        /// Filled by the database on insert; LinqToDB leaves identity columns out of the insert
        /// statement.
        /// </summary>
        [Column(Name = "Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        /// <summary>
        /// Plain int column; no association to another table is declared here.
        /// </summary>
        [Column(Name = "TransferenciaId")]
        public int TransferenciaId { get; set; }
        [Column(Name = "NumeroInterno")]
        public int NumeroInterno { get; set; }
        [Column(Name = "NumeroManual")]
        public int NumeroManual { get; set; }
        [Column(Name = "NumeroDocumento")]
        public int NumeroDocumento { get; set; }
        [Column(Name = "NumeroNota")]
        public int NumeroNota { get; set; }
        [Column(Name = "CodigoDoTipoDeDocumento")]
        public int CodigoDoTipoDeDocumento { get; set; }
        /// <summary>
        /// Cast without a range check; a code that is not a member of the enum gives an unnamed
        /// value instead of an error.
        /// </summary>
        [NotColumn]
        public TiposDeDocumentosDaParcelaClienteEnum TipoDeDocumento => (TiposDeDocumentosDaParcelaClienteEnum)CodigoDoTipoDeDocumento;
        [Column(Name = "DescricaoTipoDeDocumento")]
        public string DescricaoTipoDeDocumento { get; set; }
        [Column(Name = "CodigoCliente")]
        public string CodigoCliente { get; set; }
        [Column(Name = "NomeCliente")]
        public string NomeCliente { get; set; }
        [Column(Name = "DataLancamento")]
        public DateTime DataLancamento { get; set; }
        [Column(Name = "DataVencimento")]
        public DateTime DataVencimento { get; set; }
        [Column(Name = "DataDocumento")]
        public DateTime DataDocumento { get; set; }
        [Column(Name = "TotalNota")]
        public decimal TotalNota { get; set; }
        [Column(Name = "NumeroDaParcela")]
        public int NumeroDaParcela { get; set; }
        [Column(Name = "ValorParcela")]
        public decimal ValorParcela { get; set; }
        [Column(Name = "SaldoParcela")]
        public decimal SaldoParcela { get; set; }
        [Column(Name = "TotalAPagar")]
        public decimal TotalAPagar { get; set; }
        [Column(Name = "CodigoDaFilial")]
        public int CodigoDaFilial { get; set; }
        /// <summary>
        /// Display text for CodigoDaFilial, never read from or written to the table.
        /// </summary>
        [NotColumn]
        public string FilialDescricao { get; set; }
        [Column(Name = "CodigoDoStatusDaParcela")]
        public string CodigoDoStatusDaParcela { get; set; }
        /// <summary>
        /// Only the exact text Fechado gives Fechado; null, empty, any other value and other casing
        /// such as FECHADO all give Aberto.
        /// </summary>
        [NotColumn]
        public StatusDaParcelaCliente Status => CodigoDoStatusDaParcela == nameof(StatusDaParcelaCliente.Fechado) ? StatusDaParcelaCliente.Fechado : StatusDaParcelaCliente.Aberto;
        [Column(Name = "Observacao")]
        public string Observacao { get; set; }
        [Column(Name = "Projeto")]
        public string Projeto { get; set; }
        [Column(Name = "TaxaMoeda")]
        public decimal TaxaMoeda { get; set; }
        [Column(Name = "Moeda")]
        public string Moeda { get; set; }
        [Column(Name = "TransacaoId")]
        public int TransacaoId { get; set; }
        [Column(Name = "ChaveDeAcesso")]
        public string ChaveDeAcesso { get; set; }
    }
}
