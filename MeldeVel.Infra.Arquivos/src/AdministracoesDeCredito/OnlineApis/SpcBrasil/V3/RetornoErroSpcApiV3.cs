/*
 * Maps the SpcBrasil V3 error reply, in which result.return_object.resultado is a plain string
 * next to error and message.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
	public class RetornoErroSpcApiV3
	{
		public ResultErro result { get; set; }
	}

	public class ResultErro
	{
		public ReturnObjectErro return_object { get; set; }
		public string error { get; set; }
		public string message { get; set; }
	}

	public class ReturnObjectErro
	{
		public string resultado { get; set; }
	}
}
