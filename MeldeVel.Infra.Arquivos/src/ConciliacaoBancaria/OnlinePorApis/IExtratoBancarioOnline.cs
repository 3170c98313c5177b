/*
 * Online bank statement fetch over a settable date range, exposing transactions, returned JSON
 * texts, parameters and accounts.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
	public interface IExtratoBancarioOnline : IProcessoOnlineComSimulacao
	{
		List<ExtratoTransacao> ExtratoTransacoes { get; }
		DateTime DataInicial { get; set; }
		DateTime DataFinal { get; set; }
		DateTime DataDoArquivo { get; }
		string NomeDoArquivo { get; }
		List<IParametroApi> ParametrosApi { get; set; }
		List<ContasApi> ContasApi { get; set; }
		/// <summary>
		/// DataDoArquivo and NomeDoArquivo have only getters, so these two methods are how callers
		/// set them.
		/// </summary>
		void PreencherNomeDoArquivo(string nomeDoArquivo);
		void PreecherDataDoArquivo(DateTime dataDoArquivo);
		List<string> JsonsRetorno { get; set; }
	}
}
