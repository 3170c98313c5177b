/*
 * Payment layout adding purpose and occurrence dictionaries, occurrence situations, and a flag for
 * Pix support.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
	public interface ILayoutDePagamento : ILayoutBancario
	{
		Dictionary<string, string> ObterFinalidades();
		Dictionary<string, string> ObterOcorrencias();
		Dictionary<string, int> ObterSituacaoDasOcorrencias();
		bool PixImplementado { get; }
	}
}
