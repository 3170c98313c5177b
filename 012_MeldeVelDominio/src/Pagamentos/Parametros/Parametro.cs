namespace MeldeVel.Dominio.Pagamentos.Parametros
{
    public class Parametro
    {
        public bool ConsiderarDescontoCondicaoPagamento { get; set; }
        public bool ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto { get; set; }
        public int ConsiderarValorMoedaDocumento { get; set; }
        public double DiasAntecedenciaGerarPagamento { get; set; }
        public string EmailAssuntoCustomizadoTemplate { get; set; }
        public string EmailAuth2AcessToken { get; set; }
        public string EmailAuth2Comunicacao1 { get; set; }
        public string EmailAuth2Comunicacao2 { get; set; }
        public string EmailAuth2Comunicacao3 { get; set; }
        public byte[] EmailAuth2Json { get; set; }
        public string EmailAuth2JsonTxt { get; set; }
        public DateTime EmailAuth2ValidadeAcessToken { get; set; }
        public string EmailCco { get; set; }
        public string EmailMensagemCustomizadaTemplate { get; set; }
        public string EmailSenha { get; set; }
        public string EmailTeste { get; set; }
        public MeldeVel.Dominio.Emails.TipoEnvioEmailEnum EmailTipoEnvioEnum { get; set; }
        public string EmailUsuario { get; set; }
        public string EnderecoEmail { get; set; }
        public bool EnviarComprovanteContatosFornecedor { get; set; }
        public bool EnviarConprovanteFornecedor { get; set; }
        public bool ExecutarValidacaoGeracaoPrevisaoPagamento { get; set; }
        public bool HabilitarTls { get; set; }
        public bool LancamentoPrevisaoDataPagamento { get; set; }
        public bool NaoGerarPagamentoParaFornecedorComCredito { get; set; }
        public bool NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras { get; set; }
        public bool NaoUtilizarFuncionalidadeBoletosSap { get; set; }
        public int NumeroMaximoTentativasGerarPagamento { get; set; }
        public bool PagamentoParcialDescontoPorInstrucao { get; set; }
        public bool PermitirAlterarDiretorioRemessa { get; set; }
        public bool PermitirCnpjCpfTerceiro { get; set; }
        public bool PermitirInformarContaPagamentoDocumento { get; set; }
        public bool PermitirInformarPagamentoTerceiroDocumento { get; set; }
        public int PortaSmtp { get; set; }
        public string ServidorSmtp { get; set; }
        public bool SugerirDescontoPorInstrucao { get; set; }
        public bool SugerirHistoricoBaixaManual { get; set; }
        public bool SugerirObservacaoDoumentoNaPrevisao { get; set; }
        public int TipoDeJurosPadrao { get; set; }
        public bool UtilizarNomeDaFilial { get; set; }
    }
}
