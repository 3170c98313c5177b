/*
 * Defines the success response shapes: a barcode lookup, a batch submission result and a payment
 * listing. The listing's data items nest debit, detail, tag and error objects.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retorno
{
	public class RetornoSucessoCodigoDeBarrasBtgApiV14
	{
		/// <summary>
		/// Amounts, interest, fine, discount and dates are strings here, while DataBtgApiV14.amount
		/// is a decimal.
		/// </summary>
		public string amount { get; set; }		
		public string interest { get; set; }		
		public string fine { get; set; }		
		public string discount { get; set; }		
		public string barcode { get; set; }		
		public string digitableLine { get; set; }		
		public string dueDate { get; set; }		
		public string expirationDate { get; set; }		
		public BeneficiarioBtgApiV14 payee { get; set; }
	}

	public class RetornoSucessoEnvioBtgApiV14
	{
		public string batchId { get; set; }		
		public string contractGuid { get; set; }		
		/// <summary>
		/// Shows whether the submitted batch still waits for approval before it is processed.
		/// </summary>
		public bool operationNeedsApproval { get; set; }
	}

	public class RetornoSucessoPagamentoBtgApiV14
	{
		public List<DataBtgApiV14> data { get; set; }		
		/// <summary>
		/// Uses Links/Next, which have the same shape as LinksBtgApiV14/NextBtgApiV14 but are
		/// separate types.
		/// </summary>
		public Links _links { get; set; }
	}

	public class DataBtgApiV14
	{
		public string paymentId { get; set; }		
		public string type { get; set; }		
		public string status { get; set; }		
		public decimal amount { get; set; }		
		public DebitoBtgApiV14 debitParty { get; set; }		
		public DetalhesBtgApiV14 detail { get; set; }		
		public TagsBtgApiV14 tags { get; set; }		
		/// <summary>
		/// Errors attach to each payment item, so one listing can mix successful and failed items.
		/// </summary>
		public List<ErrorsBtgApiV14> errors { get; set; }		
		/// <summary>
		/// Only paymentDate is nullable; scheduledDate keeps default(DateTime) if it is never set.
		/// </summary>
		public DateTime? paymentDate { get; set; }		
		public DateTime scheduledDate { get; set; }
	}

	public class DebitoBtgApiV14
	{
		public string taxId { get; set; }		
		public string name { get; set; }		
		public string number { get; set; }		
		public string branchCode { get; set; }		
		public string bankCode { get; set; }
	}

	public class DetalhesBtgApiV14
	{
		public string digitableLine { get; set; }		
		public string dueDate { get; set; }		
		public BeneficiarioBtgApiV14 payee { get; set; }
	}

	public class TagsBtgApiV14
	{
		public string externalId { get; set; }		
		public string originTransactionId { get; set; }
	}

	public class Links
	{
		public Next next { get; set; }
	}

	public class Next
	{
		public string href { get; set; }		
		public string method { get; set; }
	}

	public class ErrorsBtgApiV14
	{
		public string detail { get; set; }		
		public string code { get; set; }		
		/// <summary>
		/// Arguments is a typed object holding only contractId, whereas Error.Arguments elsewhere
		/// is a dictionary.
		/// </summary>
		public ArgumentsBtgApiV14 arguments { get; set; }
	}

	public class ArgumentsBtgApiV14
	{
		public string contractId { get; set; }
	}

	public class ServicoBtgApiV14
	{
		public string name { get; set; }		
		public string description { get; set; }		
		public decimal amount { get; set; }
	}
}
