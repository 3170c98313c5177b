/*
 * Statement layout adding dictionaries of categories and of category situations keyed by string.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
	public interface ILayoutDeExtrato : ILayoutBancario
	{
		Dictionary<string, string> ObterCategorias();
		Dictionary<string, int> ObterSituacaoDasCategorias();
	}
}
