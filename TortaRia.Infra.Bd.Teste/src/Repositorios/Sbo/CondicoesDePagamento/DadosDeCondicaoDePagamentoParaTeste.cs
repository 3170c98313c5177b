/*
 * Supplies three fixed payment-condition rows for tests, each a dictionary keyed by column name.
 * The collection expression builds a new list and new dictionaries on every call, so a test can
 * change its rows without affecting another test.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CondicoesDePagamento
{
	public static class DadosDeCondicaoDePagamentoParaTeste
	{
		public static List<Dictionary<string, object>> ObterCondicoesDePagamentoParaTeste()
		{
			return
			[
				new Dictionary<string, object>
				{
					// GroupNum is 1, 2 and 3, one value per row. The m suffix keeps VolumDscnt and
					// LatePyChrg typed as decimal even when the value is 0.
					["GroupNum"] = 1,
					["PymntGroup"] = "A Vista",
					["VolumDscnt"] = 0m,
					["LatePyChrg"] = 0m,
					["InstNum"] = 1,
					["DiscCode"] = "D01"
				},
				new Dictionary<string, object>
				{
					["GroupNum"] = 2,
					["PymntGroup"] = "30/60/90 Dias",
					["VolumDscnt"] = 5m,
					["LatePyChrg"] = 2m,
					["InstNum"] = 3,
					["DiscCode"] = "D02"
				},
				new Dictionary<string, object>
				{
					["GroupNum"] = 3,
					["PymntGroup"] = "60 Dias",
					["VolumDscnt"] = 5m,
					["LatePyChrg"] = 3m,
					["InstNum"] = 1,
					["DiscCode"] = "D02"
				}
			];
		}
	}
}
