/*
 * A LinqToDB mapping of one payment row. Because IsColumnAttributeRequired is false, every public
 * property is a column unless it is marked NotColumn, so a new property needs a matching table
 * column or the NotColumn attribute. Status and StatusStr are computed views over the stored
 * StatusId. Parcelas is a detached list that the mapping never fills. Instalments point back to a
 * payment through PagamentoParcela.PagamentoCodigo, a long that matches Codigo.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    /// <summary>
    /// The add-on's payment table, which the repositories of slips, receipts and instalments also
    /// read by this entity; every member but the instalments and the status as enum and text is a
    /// column, Codigo the identity key.
    /// </summary>
    [Table(Name = "IV_IB_Pagamento", IsColumnAttributeRequired = false)]
    public class Pagamento
    {
        /// <summary>
        /// This is the only stored status. Status casts it both ways, and StatusStr recomputes its
        /// letter on every read, so writing either StatusId or Status keeps all three in step.
        /// </summary>
        public int StatusId { get; set; }
        public string Agencia { get; set; }
        public bool AtribuirProjetoDocumentoPagamento { get; set; }
        public string AutenticacaoPagamento { get; set; }
        public string Banco { get; set; }
        public int BeneficPag { get; set; }
        public long BoletoId { get; set; }
        public bool BoletoMultaJuros { get; set; }
        /// <summary>
        /// An enum-typed column, read and written as the enum's underlying number.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao BoletoSituacao { get; set; }
        public string CentrosDeCusto { get; set; }
        public string ChavePix { get; set; }
        public string CnpjContribuinte { get; set; }
        /// <summary>
        /// This is an identity key, so the database assigns the value on insert and any value set
        /// beforehand is not what gets stored.
        /// </summary>
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public long Codigo { get; set; }
        public string CodigoBanco { get; set; }
        public string CodigoBarras { get; set; }
        public int CodigoContaDoForn { get; set; }
        public string CodigoDaReceita { get; set; }
        public int CodigoDoContrato { get; set; }
        public string CodigoSwiftContaEmpresa { get; set; }
        public string CodigoSwiftContaParceiro { get; set; }
        public string ContaCorrente { get; set; }
        public int ContaPagarId { get; set; }
        public string CpfCnpj { get; set; }
        /// <summary>
        /// The nullable dates here may stay null. The non-nullable ones (DataDaTransf,
        /// DtReferenciaDarf, Vencimento) default to DateTime.MinValue when never set.
        /// </summary>
        public DateTime? DataCriacao { get; set; }
        public DateTime? DataCriacaoPagamento { get; set; }
        public DateTime DataDaTransf { get; set; }
        public DateTime? DataPagamento { get; set; }
        public DateTime? DataReferenciaNota { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public int DonoTitular { get; set; }
        public string DonoTitularNome { get; set; }
        public DateTime DtReferenciaDarf { get; set; }
        public int FilialId { get; set; }
        public string Finalidade { get; set; }
        public string FormaDePagamento { get; set; }
        public string FormaDePagamentoNome { get; set; }
        public int FormaPagtoBanco { get; set; }
        public int GrupoParceiro { get; set; }
        public string IBAN { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorFgts { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        public string InscricaoTerceiro { get; set; }
        public int ItemDeFormulario { get; set; }
        public int LancamentoAgrupadoId { get; set; }
        public int IdLancamentoContabilTransferencia { get; set; }
        public string LinhaDigitavel { get; set; }
        public string LinkComprovante { get; set; }
        public string LinkUrlPix { get; set; }
        public string Moeda { get; set; }
        public string NomeDoTerceiro { get; set; }
        public string NossoNumeroBanco { get; set; }
        public string NumeroDaAgencia { get; set; }
        public string NumeroDaConta { get; set; }
        public string NumeroDaFatura { get; set; }
        public string NumeroDaNota { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public string Observacao { get; set; }
        public string Ocorrencia { get; set; }
        public string Operacao { get; set; }
        public string PaisDoBanco { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        /// <summary>
        /// Not mapped and without an initializer, this list is null until code fills it. Saving the
        /// payment writes none of its instalments.
        /// </summary>
        [NotColumn]
        public List<MeldeVel.Dominio.Pagamentos.Administracoes.PagamentoParcela> Parcelas { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        /// <summary>
        /// This is one of a numbered pair that matches VlDescAntecip1 and VlDescAntecip2. Nothing
        /// in the class derives a percentage from an amount or the other way round, so each must be
        /// set on its own.
        /// </summary>
        public decimal PrcDescAntecip1 { get; set; }
        public decimal PrcDescAntecip2 { get; set; }
        public string Projeto { get; set; }
        public string ProtocoloPagamentoOnline { get; set; }
        public string QrCodePix { get; set; }
        public int QuantidadeAssinaturas { get; set; }
        public bool RestrigirProjeto { get; set; }
        public int SegmentoDoBoleto { get; set; }
        public string SerieStr { get; set; }
        /// <summary>
        /// The cast has no range check in either direction, so a StatusId with no BoletoStatus
        /// member comes back as an undefined enum value instead of failing. For the same reason,
        /// StatusStr maps that value to "G".
        /// </summary>
        [NotColumn]
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus Status { get => (Boletos.BoletoStatus)StatusId; set => StatusId = (int)value; }
        /// <summary>
        /// The stored status (StatusId) as the slip's status letter (Boleto.BoeStatus: P paid, C
        /// cancelled, G otherwise), which the payments read as slips take.
        /// </summary>
        [NotColumn]
        public string StatusStr => StatusId switch { (int)Boletos.BoletoStatus.Pago => "P", (int)Boletos.BoletoStatus.Cancelado => "C", _ => "G" };
        public decimal TaxaAntecipacao { get; set; }
        public int TipoBoleto { get; set; }
        /// <summary>
        /// These two enums come from the infrastructure layer. Like the other enum columns, they
        /// are persisted as their underlying numbers.
        /// </summary>
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum TipoContaFornecedor { get; set; }
        public int TipoDePagamento { get; set; }
        public int TipoIdentificacaoContribuite { get; set; }
        public int TipoInscricaoTerceiro { get; set; }
        public int TipoMeioPagamento { get; set; }
        public int TipoTransf { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public decimal TotalPagamento { get; set; }
        public string TxIdPix { get; set; }
        public string Usuario { get; set; }
        public decimal ValorDoBoleto { get; set; }
        public decimal ValorOutraEntidade { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal VlDaTransferencia { get; set; }
        public decimal VlDescAntecip1 { get; set; }
        public decimal VlDescAntecip2 { get; set; }
        /// <summary>
        /// The Darf amounts and DtReferenciaDarf are independent columns. No member here sums them
        /// or ties them to TotalPagamento.
        /// </summary>
        public decimal VlrJuroDarf { get; set; }
        public decimal VlrMultaDarf { get; set; }
        public decimal VlrPrincipDarf { get; set; }
    }
}
