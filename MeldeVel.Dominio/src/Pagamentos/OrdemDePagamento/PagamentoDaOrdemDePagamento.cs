/*
 * Maps one payment of a payment order to IV_IB_PagamentosDaOrdemDePagamento through LinqToDB. Two
 * int codes, FormaDePagamentoBanco and TipoMeioPagamento, have enum views that cast both ways,
 * while TipoDaPrevisao and TipoTransf are stored straight from enum properties. CodigoPagamento
 * picks the slip key or the transfer id depending on the forecast type, so which of ChaveBoleto
 * and TecId is meaningful depends on TipoPagamentoDaPrevisaoEnum.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    /// <summary>
    /// A payment (slip or transfer) held by a payment order; only the members marked Column are
    /// stored, the descriptions are filled by the services.
    /// </summary>
    [Table("IV_IB_PagamentosDaOrdemDePagamento")]
    public class PagamentoDaOrdemDePagamento
    {
        /// <summary>
        /// Not stored, unlike the other Favorecido fields below; a row read back from the table
        /// leaves it at its default.
        /// </summary>
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum FavorecidoTipoConta { get; set; }
        public string SegmentoDoBoletoDescricao { get; set; }
        public string TipoChavePixDescricao { get; set; }
        /// <summary>
        /// Stored under the TipoDaPrevisao column; its value decides which key CodigoPagamento
        /// returns.
        /// </summary>
        [Column("TipoDaPrevisao")]
        public StatusDaPrevisaoDeDocumentoEnum TipoPagamentoDaPrevisaoEnum { get; set; }
        public string TipoTransferenciaDescricao { get; set; }
        public string TiposDeBoleto { get; set; }
        public string ChavePix { get; set; }
        /// <summary>
        /// Generated by the database on insert.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// Not stored, like the other tax values here such as the principal, fine and interest.
        /// </summary>
        public string CodigoDaReceita { get; set; }
        [Column]
        public string CodigoDeBarras { get; set; }
        [Column]
        public string CodigoSwiftContaEmpresa { get; set; }
        [Column]
        public string CodigoSwiftContaParceiro { get; set; }
        [Column]
        public DateTime DataDePagamento { get; set; }
        [Column]
        public DateTime DataDeVencimento { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        [Column]
        public string Finalidade { get; set; }
        [Column]
        public string IBAN { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorFgts { get; set; }
        [Column]
        public string IdentificadorTedJudicial { get; set; }
        [Column]
        public string LinhaDigitavel { get; set; }
        public string LinkUrlPix { get; set; }
        public string Moeda { get; set; }
        [Column]
        public string NomeDoTerceiro { get; set; }
        public string NossoNumeroBanco { get; set; }
        public string NumeroDaFatura { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public string Operacao { get; set; }
        [Column]
        public bool PermitirRiscoSacado { get; set; }
        [Column]
        public string SerieStr { get; set; }
        [Column]
        public decimal TaxaAntecipacao { get; set; }
        public int TipoIdentificacaoContribuite { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public string TxIdPix { get; set; }
        public decimal ValorJuros { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorOutraEntidade { get; set; }
        public decimal ValorPrincipal { get; set; }
        public string FavorecidoNomeBanco { get; set; }
        public string FormaDePagamentoBancoDescricao { get; set; }
        public string TipoMeioPagamentoDescricao { get; set; }
        [Column]
        public string CnpjContribuinte { get; set; }
        public string ContratoDescricao { get; set; }
        public DateTime? DataReferencia { get; set; }
        [Column]
        public string FavorecidoAgencia { get; set; }
        /// <summary>
        /// An int here, while the customer transfer keeps the bank as a string, so copying between
        /// the two needs a conversion.
        /// </summary>
        [Column]
        public int FavorecidoBanco { get; set; }
        [Column]
        public string FavorecidoConta { get; set; }
        [Column]
        public string FavorecidoNome { get; set; }
        public int FilialDestinoCodigo { get; set; }
        [Column]
        public string NomeDoParceiro { get; set; }
        [Column]
        public string NumeroDaNota { get; set; }
        public string NumeroDoDocumento { get; set; }
        [Column]
        public string Observacoes { get; set; }
        public string SacadoBancoNome { get; set; }
        [Column]
        public int SegmentoDoBoleto { get; set; }
        /// <summary>
        /// Not stored and not tied to FormaDePagamentoBanco, unlike the alias in the customer
        /// transfer class.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco.TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get; set; }
        public string TipoInscricaoTerceiroDescricao { get; set; }
        [Column]
        public int TipoMeioPagamento { get; set; }
        [Column]
        public decimal TotalDoPagamento { get; set; }
        /// <summary>
        /// The slip key that CodigoPagamento returns when the forecast type is Boleto.
        /// </summary>
        [Column]
        public int ChaveBoleto { get; set; }
        /// <summary>
        /// Code of the payment order that holds this row.
        /// </summary>
        [Column]
        public int CodigoDaOrdemDePagamento { get; set; }
        [Column]
        public string CodigoDoParceiro { get; set; }
        [Column]
        public int ContratoDestino { get; set; }
        [Column]
        public string FavorecidoEnderecoBairro { get; set; }
        [Column]
        public string FavorecidoEnderecoCep { get; set; }
        [Column]
        public string FavorecidoEnderecoComplemento { get; set; }
        [Column]
        public string FavorecidoEnderecoLogradouro { get; set; }
        [Column]
        public string FavorecidoEnderecoMunicipio { get; set; }
        [Column]
        public string FavorecidoEnderecoNumero { get; set; }
        [Column]
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        [Column]
        public string FavorecidoEnderecoUf { get; set; }
        [Column]
        public string FavorecidoInscricao { get; set; }
        [Column]
        public int FavorecidoTipoInscricao { get; set; }
        /// <summary>
        /// Stored int, read and written through FormaDePagamentoBancoEnum below; the enum view has
        /// no column of its own.
        /// </summary>
        [Column]
        public int FormaDePagamentoBanco { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBancoEnum
        {
            get => (MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeFormaDePagamentoBancoEnum)FormaDePagamentoBanco;
            set => FormaDePagamentoBanco = (int)value;
        }
        [Column]
        public string InscricaoTerceiro { get; set; }
        [Column]
        public string NrTransferencia { get; set; }
        public int NumeroDoContrato { get; set; }
        public string SacadoBancoCodigo { get; set; }
        public string SacadoBancoPais { get; set; }
        /// <summary>
        /// Returned by CodigoPagamento for every forecast type other than Boleto.
        /// </summary>
        [Column]
        public int TecId { get; set; }
        /// <summary>
        /// The stored key of the slip or transfer (part of the table's original key).
        /// </summary>
        [Column]
        public long CodigoDoPagamento { get; set; }
        /// <summary>
        /// The key of the forecast this payment stands for: the slip key for slips, the transfer id
        /// for transfers.
        /// </summary>
        public int CodigoPagamento => TipoPagamentoDaPrevisaoEnum == StatusDaPrevisaoDeDocumentoEnum.Boleto ? ChaveBoleto : TecId;
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        /// <summary>
        /// Stored under the TipoTransf column.
        /// </summary>
        [Column("TipoTransf")]
        public MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum TipoDeTransferenciaEnum { get; set; }
        [Column]
        public int TipoInscricaoTerceiro { get; set; }
        /// <summary>
        /// Casts TipoMeioPagamento both ways; setting it changes the stored column value.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento TipoMeioPagamentoEnum
        {
            get => (MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento)TipoMeioPagamento;
            set => TipoMeioPagamento = (int)value;
        }
    }
}
