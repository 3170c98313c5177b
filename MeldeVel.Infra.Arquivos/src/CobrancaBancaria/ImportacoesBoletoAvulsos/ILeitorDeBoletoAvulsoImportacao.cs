/*
 * Contract for importing standalone bills from a file path, exposing the file name and a settable
 * list of BoletoAvulsoImportacao items.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletoAvulsos
{
	public interface ILeitorDeBoletoAvulsoImportacao
	{
		string NomeDoArquivo { get; set; }
		List<BoletoAvulsoImportacao> BoletosAvulsoImportacao { get; set; }
		void LerArquivo(string nomeELocalDoArquivo);
	}
}
