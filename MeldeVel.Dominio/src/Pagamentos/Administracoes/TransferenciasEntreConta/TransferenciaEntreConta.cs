/*
 * A transfer between accounts as stored and shown. Several numbers are kept as ints with typed
 * enum views that cast both ways without a range check, so an int with no enum member still
 * round-trips. The service settles a transfer into a SAP payment whose number goes into
 * ContasAPagarCodigo, reverses it back to Gerado, and fills the Combo captions only when a query
 * asks for them.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    public class TransferenciaEntreConta
    {
        /// <summary>
        /// Baixar sets this to the SAP payment's number and Estornar clears it. Null or zero means
        /// there is no payment, which Cancelar and Estornar check.
        /// </summary>
        public int? ContasAPagarCodigo { get; set; }
        public string AutenticacaoDoPagamento { get; set; }
        public string NossoNumeroBanco { get; set; }
        /// <summary>
        /// Salvar turns status 0 into Gerado for a new transfer; Baixar sets Pago and Cancelar sets
        /// Cancelado.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus StatusEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus)Status; set => Status = (int)value; }
        /// <summary>
        /// Baixar uses this as the SAP payment's posting, document, due and transfer date, and
        /// checks it against the closing-period restriction.
        /// </summary>
        public DateTime DataDoPagamento { get; set; }
        public int ContratoDestino { get; set; }
        public int ContratoOrigem { get; set; }
        public DateTime? DataCriacaoPagamento { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataTransferencia { get; set; }
        public string FavorecidoAgencia { get; set; }
        public string FavorecidoBanco { get; set; }
        public string FavorecidoConta { get; set; }
        public string FavorecidoContaNome { get; set; }
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoUf { get; set; }
        public string FavorecidoInscricao { get; set; }
        public string FavorecidoNome { get; set; }
        public string FavorecidoNomeBanco { get; set; }
        public string FavorecidoPaisBanco { get; set; }
        public int FavorecidoTipoInscricao { get; set; }
        /// <summary>
        /// Zero or less means no destination branch, and Baixar then posts under the origin
        /// contract's branch.
        /// </summary>
        public int FilialDestinoCodigo { get; set; }
        public string Finalidade { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public int Id { get; set; }
        public int MeioDePagamento { get; set; }
        public TiposDeMeioPagamento MeioDePagamentoEnum { get => (TiposDeMeioPagamento)MeioDePagamento; set => MeioDePagamento = (int)value; }
        /// <summary>
        /// This is an alias of FormaDePagamentoBanco: both read and write the same value.
        /// </summary>
        public int TipoDePagamentoBanco { get => FormaDePagamentoBanco; set => FormaDePagamentoBanco = value; }
        public string FavorecidoContaDigito { get; set; }
        public bool UtilizarContaContabilProvisoria { get; set; }
        public int? LcmDestino { get; set; }
        public bool MultiplasContasOrigem { get; set; }
        // The origin accounts when MultiplasContasOrigem is set; not stored.
        public List<TransferenciaEntreContaMultiplasContas> MultiplasContas { get; set; }
        /// <summary>
        /// The Combo captions stay null unless the query set PreencherCombos; once filled, an
        /// unknown code gives an empty string.
        /// </summary>
        public string ContratoOrigemCombo { get; set; }
        public string ContratoDestinoCombo { get; set; }
        public string StatusCombo { get; set; }
        public string SituacaoCombo { get; set; }
        public string TipoDeTransfrenciaCombo { get; set; }
        public string FilialDestinoCombo { get; set; }
        public string FormaDePagamentoBancoCombo { get; set; }
        /// <summary>
        /// Sent to SAP as the transfer's reference when the transfer is settled.
        /// </summary>
        public string NrTransferencia { get; set; }
        /// <summary>
        /// Used as the journal remark when the origin contract has no template or the template
        /// yields nothing.
        /// </summary>
        public string Observacao { get; set; }
        public int QuantidadeAssinaturas { get; set; }
        public List<MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias.OcorrenciasDoPagamento> Ocorrencias { get; set; }
        public string Operacao { get; set; }
        public string ProjetoDestino { get; set; }
        public string ProtocoloPagamentoOnline { get; set; }
        public string SacadoBancoAgencia { get; set; }
        public string SacadoBancoCodigo { get; set; }
        public string SacadoBancoConta { get; set; }
        public string SacadoBancoNome { get; set; }
        public string SacadoBancoPais { get; set; }
        public int Situacao { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao SituacaoEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao)Situacao; set => Situacao = (int)value; }
        public int Status { get; set; }
        /// <summary>
        /// PreencherCombos matches this against the transfer types' Codigo, and
        /// TiposDeTransferenciaEnum views the same number.
        /// </summary>
        public int TipoDeTransfrencia { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum TiposDeTransferenciaEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum)TipoDeTransfrencia; set => TipoDeTransfrencia = (int)value; }
        public string Usuario { get; set; }
        /// <summary>
        /// The amount of both the SAP payment and its transfer part.
        /// </summary>
        public decimal ValorDaTransferencia { get; set; }
        /// <summary>
        /// Why the last reversal of this transfer failed; not stored.
        /// </summary>
        public string LogValidacao { get; set; }
        public string ValorPorExtenso { get; set; }
    }
}
