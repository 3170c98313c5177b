/*
 * Holds the reply of a successful TED transfer query as plain properties for the sender,
 * recipient, amount and return codes, with no logic. Strings default to null, and the single
 * decimal, valorDaTransferencia, defaults to 0.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosTed
{
    public class RetornoSucessoConsultaTedBradescoV10
    {
		public string chaveUnicaTed { get; set; } = null;
		public string bancoRemetente { get; set; } = null;
		public string agenciaRemetente { get; set; } = null;
		public string contaRemetenteComDigito { get; set; } = null;
		/// <summary>
		/// The sender's document is spread over cnpjOuCpfRemetente, filialCnpjDoRemetente and
		/// digitoCnpjOuCpfRemetente, and the recipient's likewise; this class does not join them.
		/// </summary>
		public string cnpjOuCpfRemetente { get; set; } = null;
		public string filialCnpjDoRemetente { get; set; } = null;
		public string digitoCnpjOuCpfRemetente { get; set; } = null;
		public string nomedoClienteRemetente { get; set; } = null;
		public string bancoDestinatario { get; set; } = null;
		public string agenciaDestinatario { get; set; } = null;
		public string contaDestinatario { get; set; } = null;
		public string cnpjOuCpfDestinatario { get; set; } = null;
		public string filialCnpjDestinatario { get; set; } = null;
		public string digitoCnpjOuCpfDestinatario { get; set; } = null;
		public string nomeClienteDestinatario { get; set; } = null;
		public decimal valorDaTransferencia { get; set; } = 0;
		public string statusMensagem { get; set; } = null;
		public string codigoDaDevolucao { get; set; } = null;
		public string descricaoDaDevolucao { get; set; } = null;
		/// <summary>
		/// codigoRetorno, codigoErro and codigoMensagem sit on this success type as plain strings;
		/// the class does not interpret them.
		/// </summary>
		public string codigoRetorno { get; set; } = null;
		public string codigoErro { get; set; } = null;
		public string codigoMensagem { get; set; } = null;
		public string mensagem { get; set; } = null;
    }
}
