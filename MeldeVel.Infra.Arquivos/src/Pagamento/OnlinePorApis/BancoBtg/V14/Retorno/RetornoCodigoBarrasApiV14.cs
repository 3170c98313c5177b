/*
 * Holds data shapes for the v14 API: a beneficiary, a next-page link and a typed error body. The
 * two error classes are internal and visible only inside this assembly.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retorno
{
	public class BeneficiarioBtgApiV14
	{
		public string socialName { get; set; }		
		public string fantasyName { get; set; }		
		public string taxId { get; set; }		
		/// <summary>
		/// All members are plain strings, including the tax ID and bank code.
		/// </summary>
		public string bankCode { get; set; }
	}

	public class LinksBtgApiV14
	{
		public NextBtgApiV14 next { get; set; }
	}

	public class NextBtgApiV14
	{
		public string href { get; set; }		
		public string method { get; set; }
	}

	internal class RetornoErroCampoBtgApiV14
	{
		public string id { get; set; }		
		public string message { get; set; }		
		public string detail { get; set; }		
		public string code { get; set; }		
		public string arguments { get; set; }		
		public string fieldName { get; set; }
	}

	internal class RetornoErroBtgApiV14
	{
		public string code { get; set; }		
		public string message { get; set; }		
		public string type { get; set; }

		/// <summary>
		/// Field-level errors, one entry per failing field.
		/// </summary>
		public List<RetornoErroCampoBtgApiV14> errors { get; set; }

		/// <summary>
		/// Unlike the lower-case fields, this PascalCase flag marks whether the error concerned the
		/// token.
		/// </summary>
		public bool ErroToken { get; set; }
	}
}
