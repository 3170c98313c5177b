/*
 * Adds settable API parameters to the online process communicator contract.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
	public interface IRegistroOnlineCobrancaComunicador : IProcessoOnlineComunicador
	{
		List<IParametroApi> ParametrosApi { get; set; }
	}
}
