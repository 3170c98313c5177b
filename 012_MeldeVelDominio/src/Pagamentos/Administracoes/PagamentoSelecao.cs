namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public class PagamentoSelecao
    {
        public string ContratoOrigemDescricao { get; set; }
        public string FormaDePagamentoBancoDescricao { get; set; }
        public string TipoMeioPagamentoDescricao { get; set; }
        public int BeneficiarioPagamento { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto BoletoOrigem { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public int ChaveDoBoleto { get; set; }
        public string CnpjContribuinte { get; set; }
        public string CodigoSwiftContaEmpresa { get; set; }
        public string CodigoSwiftContaParceiro { get; set; }
        public int ContratoDestino { get; set; }
        public int ContratoOrigem { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime? DataCriacaoPagamento { get; set; }
        public DateTime? DataReferenciaNota { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataVencimentoOriginal { get; set; }
        public string DonoTitularNome { get; set; }
        public string FavorecidoAgencia { get; set; }
        public string FavorecidoBanco { get; set; }
        public string FavorecidoConta { get; set; }
        public object FavorecidoContaNome { get; set; } //??
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoUf { get; set; }
        public string FavorecidoInscricao { get; set; }
        public object FavorecidoNome { get; set; } //??
        public object FavorecidoPaisBanco { get; set; } //??
        public object FavorecidoTipoConta { get; set; } //??
        public int FavorecidoTipoInscricao { get; set; }
        public object FilialDestinoCodigo { get; set; } //??
        public string Finalidade { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public string IBAN { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        public string InscricaoTerceiro { get; set; }
        public string JsonEnviadoNaApi { get; set; }
        public string JsonRetornoApi { get; set; }
        public string Moeda { get; set; }
        public string NomeDoTerceiro { get; set; }
        public string NrTransferencia { get; set; }
        public int NumeroBoleto { get; set; }
        public string NumeroDaFatura { get; set; }
        public string NumeroDaNota { get; set; }
        public int NumeroPagamento { get; set; }
        public string NumeroParcela { get; set; }
        public string Observacoes { get; set; }
        public string Operacao { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string Projeto { get; set; }
        public string ProtocoloPagamentoOnline { get; set; }
        public int SegmentoDoBoleto { get; set; }
        public string SerieStr { get; set; }
        public int Situacao { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao SituacaoEnum { get; set; }
        public int Status { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus StatusEnum { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public int TecId { get; set; }
        public string TipoBoleto { get; set; }
        public int TipoDeTransfrencia { get; set; }
        public int TipoInscricaoTerceiro { get; set; }
        public int TipoMeioPagamento { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public decimal TotalPagamento { get; set; }
        public string TotalPorExtenso { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.TransferenciaParaCliente TransferenciaClienteOrigem { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.TransferenciaEntreConta TransferenciaOrigem { get; set; }
        public string Usuario { get; set; }
    }
}
