/*
 * Holds the reply of a successful TED registration as plain properties: the transfer as echoed
 * back, its amounts, and return and error codes. Strings start null and the five decimals start 0;
 * nothing here validates or combines them.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosTed
{
    public class RetornoSucessoRegistroTedBradescoV10
    {
		public string origemDaTransferencia { get; set; } = null;
		public string identificadorDoTipoDeTransferencia { get; set; } = null;
		public string bancoRemetente { get; set; } = null;
		public string agenciaRemetente { get; set; } = null;
		public string bancoDestinatario { get; set; } = null;
		public string agenciaDestinatario { get; set; } = null;
		public string contaRemetenteComDigito { get; set; } = null;
		public string tipoContaRemetente { get; set; } = null;
		public string tipoDePessoaRemetente { get; set; } = null;
		public string cnpjOuCpfRemetente { get; set; } = null;
		public string nomeClienteRemetente { get; set; } = null;
		public string contaDestinatario { get; set; } = null;
		public string tipoDeContaDestinatario { get; set; } = null;
		/// <summary>
		/// tipodePessoaDestinatario uses a lower-case d, unlike tipoDePessoaRemetente; any
		/// member-name mapping must follow each spelling exactly.
		/// </summary>
		public string tipodePessoaDestinatario { get; set; } = null;
		public string cnpjOuCpfDestinatario { get; set; } = null;
		public string nomeClienteDestinatario { get; set; } = null;
		public decimal valorDaTransferencia { get; set; } = 0;
		public string finalidadeDaTransferencia { get; set; } = null;
		public string codigoIdentificadorDaTransferencia { get; set; } = null;
		/// <summary>
		/// dataMovimento is a string; no date parsing happens here.
		/// </summary>
		public string dataMovimento { get; set; } = null;
		public string tipoDeDoc { get; set; } = null;
		public string tipoDeDocumentoDeBarras { get; set; } = null;
		public string numeroCodigoDeBarras { get; set; } = null;
		public string canalPagamento { get; set; } = null;
		/// <summary>
		/// valorMulta, valorJuro, valorDescontoOuAbatimento and valorOutrosAcrescimos are held
		/// apart from valorDaTransferencia and are not applied to it.
		/// </summary>
		public decimal valorMulta { get; set; } = 0;
		public decimal valorJuro { get; set; } = 0;
		public decimal valorDescontoOuAbatimento { get; set; } = 0;
		public decimal valorOutrosAcrescimos { get; set; } = 0;
		public string indicadorDda { get; set; } = null;
		/// <summary>
		/// Return, error and message codes share this class with the success fields; the class
		/// stores them without interpreting them.
		/// </summary>
		public string codigoDeRetorno { get; set; } = null;
		public string codigoDeErro { get; set; } = null;
		public string codigoDaMensagem { get; set; } = null;
		public string mensagem { get; set; } = null;
		public string sqlcaDoDb2 { get; set; } = null;
		public string chaveUnicaParaApi { get; set; } = null;
		public string codigoRetornoProgramaRoteador { get; set; } = null;
    }
}
