/*
 * Gathers the fields of error replies into one type, with nested message and error lists; the
 * constructor creates both lists empty, so a fresh instance starts with non-null lists while every
 * string stays null.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno
{
    public class RetornoErroBradescoV10
    {
		public RetornoErroBradescoV10()
		{
			mensagens = new List<Mensagen>();
			errors = new List<Errors>();
		}
		public string error { get; set; }
		public string error_description { get; set; }
		public List<Mensagen> mensagens { get; set; }
		public string httpCode { get; set; }
		public string httpMessage { get; set; }
		public string moreInformation { get; set; }
		public string status { get; set; }
		public string type { get; set; }
		public string title { get; set; }
		public string detail { get; set; }
		public string correlationId { get; set; }
		public List<Errors> errors { get; set; }
		/// <summary>
		/// ErroToken is a plain bool, false unless something sets it.
		/// </summary>
		public bool ErroToken { get; set; }
    }

	public class Mensagen
	{
		public string mensagem { get; set; }
		public string codigo { get; set; }
	}

	public class Errors
	{
		public string code { get; set; }
		public string title { get; set; }
		public string detail { get; set; }
	}
}
