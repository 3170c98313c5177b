/*
 * A LinqToDB mapping of one instalment row. Its int Codigo is an identity key, while
 * PagamentoCodigo is a long that matches the owning Pagamento.Codigo. Because
 * IsColumnAttributeRequired is false, every public property is stored unless it is marked
 * NotColumn. NumeroDaNota and VariacaoCambial therefore live only in memory.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    /// <summary>
    /// The instalments each payment settles, which the instalment repository also reads by this
    /// entity; every member but NumeroDaNota and VariacaoCambial is a column.
    /// </summary>
    [Table(Name = "IV_IB_PagamentoParcela", IsColumnAttributeRequired = false)]
    public class PagamentoParcela
    {
        /// <summary>
        /// This is an identity key, so the database assigns it on insert. It is an int, whereas the
        /// payment key is a long.
        /// </summary>
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// This is the only link to the owning payment. Pagamento.Parcelas is not mapped, so
        /// instalments are found by matching this value against Pagamento.Codigo.
        /// </summary>
        public long PagamentoCodigo { get; set; }
        public string ChaveDeAcesso { get; set; }
        public string CodigoDeBarras { get; set; }
        public string CondicaoPagamento { get; set; }
        public int ContaPagarId { get; set; }
        public DateTime DataDocumento { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public string Dimensao1 { get; set; }
        public string Dimensao2 { get; set; }
        public string Dimensao3 { get; set; }
        public string Dimensao4 { get; set; }
        public string Dimensao5 { get; set; }
        public int DocumentoId { get; set; }
        public int FilialId { get; set; }
        public string FormaPagamento { get; set; }
        public int ItemDeFormulario { get; set; }
        public int LancamentoRiscoSacadoId { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Moeda { get; set; }
        /// <summary>
        /// This property is in memory only, and the stored invoice number is NumeroNota. A value
        /// set here alone is lost on save, and it is null after a read.
        /// </summary>
        [NotColumn]
        public string NumeroDaNota { get; set; }
        public string NumeroNota { get; set; }
        public string ObervacoesDoDiario { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public int ParcelaId { get; set; }
        public decimal PercentualDescontoMoedaEstrangeira { get; set; }
        public decimal PercentualParcela { get; set; }
        public decimal PorcentagemDesconto { get; set; }
        public decimal PorcentagemJurosMora { get; set; }
        public decimal PorcentagemMulta { get; set; }
        public string Projeto { get; set; }
        public string SerieStr { get; set; }
        public decimal TaxaMoedaCorrente { get; set; }
        public int TipoDocumento { get; set; }
        public int TipoImposto { get; set; }
        public int TipoJuros { get; set; }
        public decimal TotalAPagar { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public decimal ValorDescontoMoedaEstrangeira { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public decimal ValorDoImpostoRetido { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorPago { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal ValorTotalJurosMora { get; set; }
        /// <summary>
        /// This value is not stored, so it reads back as 0 for rows loaded from the table. Whatever
        /// sets it must do so after loading.
        /// </summary>
        [NotColumn]
        public decimal VariacaoCambial { get; set; }
    }
}
