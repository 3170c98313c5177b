/*
 * Looks up reconciliation layouts: all of them, those of one operadora code, or a single layout by
 * operadora and layout code.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public interface IServicoDeLayoutDeConciliacaoDeCartao
	{
		List<ILayoutDeConciliacaoDeCartao> ObterTodosLayouts();

		List<ILayoutDeConciliacaoDeCartao> ObterLayoutsPorOperadora(string codigoDaOperadora);

		ILayoutDeConciliacaoDeCartao ObterLayoutPorOperadoraECodigo(string codigoDaOperadora, string codigoDeLayout);
	}
}
