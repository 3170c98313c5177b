/*
 * Base layout description: code, text, bank codes, countries and an integer layout kind.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Layouts
{
	public interface ILayoutBancario
	{
		string CodigoDoLayout { get; }
		string DescricaoDoLayout { get; }
		List<string> CodigosDeBanco { get; }
		List<string> Paises { get; }
		int TipoLayout { get; }
	}
}
