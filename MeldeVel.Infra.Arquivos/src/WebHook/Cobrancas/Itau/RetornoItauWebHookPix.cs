/*
 * Data classes for the JSON sent by an Itau PIX webhook. It holds a list of pix entries, each with
 * end-to-end and transaction ids, amount, time, payer info, key, and a breakdown of the amount
 * into original, fine and interest values.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau
{
	public class ComponentesValor
	{
		public Original original { get; set; }
		public Multa multa { get; set; }
		public Juros juros { get; set; }
	}

	public class Original
	{
		public decimal valor { get; set; }
	}

	public class Multa
	{
		public decimal valor { get; set; }
	}

	public class Juros
	{
		public decimal valor { get; set; }
	}

	public class Pix
	{
		public string endToEndId { get; set; }
		public string txid { get; set; }
		public decimal valor { get; set; }
		public DateTime horario { get; set; }
		public string infoPagador { get; set; }
		public string chave { get; set; }
		public ComponentesValor componentesValor { get; set; }
		public object devolucoes { get; set; }
	}

	public class RetornoItauWebHookPix
	{
		public List<Pix> pix { get; set; }
	}


}
