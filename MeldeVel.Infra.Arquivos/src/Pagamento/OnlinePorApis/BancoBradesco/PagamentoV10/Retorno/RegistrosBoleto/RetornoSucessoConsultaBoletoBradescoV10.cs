/*
 * Holds the fields of a successful boleto query reply as public settable properties, with no logic
 * of its own. Every string property starts null and every decimal starts 0, so a field the reply
 * leaves out cannot be told apart from one sent as empty or zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoleto
{
    public class RetornoSucessoConsultaBoletoBradescoV10
    {
		/// <summary>
		/// The same four leading fields, status, transacao, mensagem and causa, also open the
		/// registration and validation boleto reply classes.
		/// </summary>
		public string status { get; set; } = null;
		public string transacao { get; set; } = null;
		public string mensagem { get; set; } = null;
		public string causa { get; set; } = null;
		public string situacaoPagamento { get; set; } = null;
		/// <summary>
		/// Dates such as dataInclTit and dataVencimento stay strings; no parsing or format check
		/// happens in this class, so callers convert them.
		/// </summary>
		public string dataInclTit { get; set; } = null;
		public string segLinhaExtr { get; set; } = null;
		public decimal valorPagamento { get; set; } = 0;
		public string dataVencimento { get; set; } = null;
		public string digitavel1 { get; set; } = null;
		public string digitavel2 { get; set; } = null;
		public string motNaoEfet { get; set; } = null;
		public string descrMotivo { get; set; } = null;
		public string codBancoDestino { get; set; } = null;
		public string nomeBancoDestino { get; set; } = null;
		public string icdentTitloDda { get; set; } = null;
		public string nomeFantasiaBeneficiario { get; set; } = null;
		public string ccnpjCdentCobr { get; set; } = null;
		public string isacdrAvalsOutro { get; set; } = null;
		public string ccnpjSacdrAvals { get; set; } = null;
		public string instRecebedora { get; set; } = null;
		public string isacdo { get; set; } = null;
		public string ccgcCpfSacdo { get; set; } = null;
		public decimal valorTituloOritem { get; set; } = 0;
		public decimal valorDescontoTitulo { get; set; } = 0;
		public string vabtmtTitloCalcd { get; set; } = null;
		public decimal valorBonusTitulo { get; set; } = 0;
		public decimal valorMultaTitulo { get; set; } = 0;
		public decimal valorJurosTitulo { get; set; } = 0;
		public decimal valorLiquidoTitulo { get; set; } = 0;
		public string horaTransacao { get; set; } = null;
		public string nomeInstituicaoRecebedora { get; set; } = null;
		public string cnpjCpfCtoPgto { get; set; } = null;
	}
}
