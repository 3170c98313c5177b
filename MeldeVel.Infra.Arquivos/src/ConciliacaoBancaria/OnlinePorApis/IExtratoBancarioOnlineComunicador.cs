/*
 * Communicator for statement APIs that carries settable API parameters and an account list.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
	public interface IExtratoBancarioOnlineComunicador : IProcessoOnlineComunicador
	{
		List<IParametroApi> ParametrosApi { get; set; }
		List<ContasApi> ContasApi { get; set; }
	}
}
