/*
 * Describes a statement API: its categories, communication kind, a file name template, and
 * settable parameters and accounts.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
	public interface IExtratoBancarioOnlineApi : IProcessoOnlineApi
	{
		List<CategoriaConciliacao> ObterCategorias();
		TipoDeComunicacaoEnum TipoDeComunicacao { get; }
		string TemplateNomeArquivo { get; }
		List<IParametroApi> ParametrosApi { get; set; }
		List<ContasApi> ContasApi { get; set; }
	}
}
