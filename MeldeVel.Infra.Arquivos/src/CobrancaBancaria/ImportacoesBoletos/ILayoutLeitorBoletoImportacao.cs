/*
 * Reads a CSV of bills to import, exposing them through a get-only list property; the progress
 * callback is optional and defaults to null.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
	public interface ILayoutLeitorBoletoImportacao
	{
		string NomeAquivo { get; set; }
		List<BoletoCobracaImportacao> BoletosImportacao { get; }
		void LeiaArquivoCsv(string nomeELocalDoArquivo, Action<int, int, string> progresso = null);
	}
}
