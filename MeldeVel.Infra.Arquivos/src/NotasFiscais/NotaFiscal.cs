using System;

namespace MeldeVel.Infra.Arquivos.NotasFiscais
{
	/// <summary>
	/// Holds one invoice's data in settable properties with no logic, keeping the value as a
	/// decimal, the issue date as a DateTime and the series as text in SerieStr.
	/// </summary>
	public class NotaFiscal : INotaFiscal
	{
		public int Ordem { get; set; }
		public string Numero { get; set; }
		public string Parcela { get; set; }
		public decimal ValorNota { get; set; }
		public DateTime DataEmissao { get; set; }
		public string Chave { get; set; }
		public string StatusNota { get; set; }
		public string TipoEmissao { get; set; }
		public string SerieStr { get; set; }
	}
}
