/*
 * Models a payment listing in PascalCase: Root holds Payment items with a debit party, a detail
 * made of a key, an end-to-end ID and a credit party, and errors. Amount is a double and
 * PaymentDate is a string.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retorno
{
	public class Account
	{
		public string Type { get; set; }		
		public string Number { get; set; }		
		public string Branch { get; set; }		
		public string BankCode { get; set; }		
		public string Ispb { get; set; }
	}

	/// <summary>
	/// DebitParty and CreditParty have the same members but are separate types.
	/// </summary>
	public class DebitParty
	{
		public string TaxId { get; set; }		
		public string Name { get; set; }		
		public Account Account { get; set; }
	}

	/// <summary>
	/// A key given as its value plus a type string.
	/// </summary>
	public class Key
	{
		public string Value { get; set; }		
		public string Type { get; set; }
	}

	public class CreditParty
	{
		public string TaxId { get; set; }		
		public string Name { get; set; }		
		public Account Account { get; set; }
	}

	public class Detail
	{
		public Key Key { get; set; }		
		public string EndToEndId { get; set; }		
		public CreditParty CreditParty { get; set; }
	}

	public class Error
	{
		public string Detail { get; set; }		
		public string Code { get; set; }		
		/// <summary>
		/// The arguments are free-form key/value pairs, not a fixed object.
		/// </summary>
		public Dictionary<string, string> Arguments { get; set; }
	}

	public class Payment
	{
		public string CorrelationId { get; set; }		
		public string Type { get; set; }		
		public double Amount { get; set; }		
		public string PaymentDate { get; set; }		
		public string SystemOrigin { get; set; }		
		public DebitParty DebitParty { get; set; }		
		public Detail Detail { get; set; }		
		public List<Error> Errors { get; set; }
	}

	public class Root
	{
		public List<Payment> Data { get; set; }
	}
}
