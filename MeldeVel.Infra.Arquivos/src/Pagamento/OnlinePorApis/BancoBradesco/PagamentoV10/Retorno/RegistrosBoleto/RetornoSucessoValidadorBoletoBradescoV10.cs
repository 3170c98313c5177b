/*
 * Holds the reply of a successful boleto validation as plain settable properties. Strings default
 * to null and decimals to 0, and no value is checked or derived here.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoleto
{
    public class RetornoSucessoValidadorBoletoBradescoV10
    {
		public string status { get; set; } = null;
		public string transacao { get; set; } = null;
		public string mensagem { get; set; } = null;
		public string causa { get; set; } = null;
		public string codigoRetorno { get; set; } = null;
		public string codMensagem { get; set; } = null;
		public string dataVencimento { get; set; } = null;
		/// <summary>
		/// fatorVencimento is a string beside the string dataVencimento; neither is converted, so
		/// any date arithmetic happens outside this class.
		/// </summary>
		public string fatorVencimento { get; set; } = null;
		public string codBancoConsulta { get; set; } = null;
		public string nmBanco { get; set; } = null;
		public string nmCedente { get; set; } = null;
		public string tituloDda { get; set; } = null;
		public string pgtoCartaoCred { get; set; } = null;
		/// <summary>
		/// valorTitulo and the later decimal amounts read 0 whenever they are not set.
		/// </summary>
		public decimal valorTitulo { get; set; } = 0;
		public string consultaCip { get; set; } = null;
		public string tempoLimiteCip { get; set; } = null;
		public string numeroCtrlCip { get; set; } = null;
		public string pagamentoValorDiferentes { get; set; } = null;
		public string codBarras { get; set; } = null;
		public string cnpjSacadoObri { get; set; } = null;
		public string cnpjCpfCedente { get; set; } = null;
		public string cnpjSacado { get; set; } = null;
		public string nomeSacado { get; set; } = null;
		public decimal valorDesconto { get; set; } = 0;
		public decimal valorAbat { get; set; } = 0;
		public decimal valorBonifi { get; set; } = 0;
		public decimal valorMulta { get; set; } = 0;
		public decimal valorJuros { get; set; } = 0;
		public decimal valorCobrado { get; set; } = 0;
		/// <summary>
		/// valorMin and valorMax are decimals here, while the registration reply keeps its payment
		/// bounds as strings, so code moving values between the two must convert them.
		/// </summary>
		public decimal valorMin { get; set; } = 0;
		public decimal valorMax { get; set; } = 0;
		public string cindcdAltVlr { get; set; } = null;
		public string permitePgtoParcial { get; set; } = null;
		public string especDocto { get; set; } = null;
		public string nomeFantasiaBeneficiario { get; set; } = null;
		public string pagadorFinal { get; set; } = null;
	}
}
