namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public class PagamentoDaOrdemDePagamento
    {
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum FavorecidoTipoConta { get; set; }
        public string SegmentoDoBoletoDescricao { get; set; }
        public string TipoChavePixDescricao { get; set; }
        public StatusDaPrevisaoDeDocumentoEnum TipoPagamentoDaPrevisaoEnum { get; set; }
        public string TipoTransferenciaDescricao { get; set; }
        public string TiposDeBoleto { get; set; }
        public string ChavePix { get; set; }
        public int Codigo { get; set; }
        public string CodigoDaReceita { get; set; }
        public string CodigoDeBarras { get; set; }
        public string CodigoSwiftContaEmpresa { get; set; }
        public string CodigoSwiftContaParceiro { get; set; }
        public DateTime DataDePagamento { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public string Finalidade { get; set; }
        public string IBAN { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorFgts { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        public string LinhaDigitavel { get; set; }
        public string LinkUrlPix { get; set; }
        public string Moeda { get; set; }
        public string NomeDoTerceiro { get; set; }
        public string NossoNumeroBanco { get; set; }
        public string NumeroDaFatura { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public string Operacao { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string SerieStr { get; set; }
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
        public string CnpjContribuinte { get; set; }
        public string ContratoDescricao { get; set; }
        public DateTime? DataReferencia { get; set; }
        public string FavorecidoAgencia { get; set; }
        public int FavorecidoBanco { get; set; }
        public string FavorecidoConta { get; set; }
        public string FavorecidoNome { get; set; }
        public int FilialDestinoCodigo { get; set; }
        public string NomeDoParceiro { get; set; }
        public string NumeroDaNota { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string Observacoes { get; set; }
        public string SacadoBancoNome { get; set; }
        public int SegmentoDoBoleto { get; set; }
        public MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco.TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get; set; }
        public string TipoInscricaoTerceiroDescricao { get; set; }
        public int TipoMeioPagamento { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public int ChaveBoleto { get; set; }
        public int CodigoDaOrdemDePagamento { get; set; }
        public string CodigoDoParceiro { get; set; }
        public int ContratoDestino { get; set; }
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoUf { get; set; }
        public string FavorecidoInscricao { get; set; }
        public int FavorecidoTipoInscricao { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBancoEnum { get; set; }
        public string InscricaoTerceiro { get; set; }
        public string NrTransferencia { get; set; }
        public int NumeroDoContrato { get; set; }
        public string SacadoBancoCodigo { get; set; }
        public string SacadoBancoPais { get; set; }
        public int TecId { get; set; }
        /// <summary>
        /// The key of the forecast this payment stands for: the slip key for slips, the transfer id
        /// for transfers.
        /// </summary>
        public int CodigoPagamento => TipoPagamentoDaPrevisaoEnum == StatusDaPrevisaoDeDocumentoEnum.Boleto ? ChaveBoleto : TecId;
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum TipoDeTransferenciaEnum { get; set; }
        public int TipoInscricaoTerceiro { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento TipoMeioPagamentoEnum { get; set; }
    }
}
