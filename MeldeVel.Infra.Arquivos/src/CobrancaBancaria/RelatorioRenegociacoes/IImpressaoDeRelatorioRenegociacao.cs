/*
 * Renegotiation report printing: get a layout stream by format name, save a PDF and get its path,
 * or edit the layout; formato and senhaDoPdf default to null.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes
{
	public interface IImpressaoDeRelatorioRenegociacao
	{
		MemoryStream ObterLayoutDoRelatorio(string nomeDoFormato);
		string SalvaPdfRelatorioEObterDiretorio(List<RelatorioRenegociacao> relatorioRenegociacoes, string diretorioOuNomeDoArquivo, MemoryStream formato = null, string senhaDoPdf = null);
		MemoryStream EditarLayoutRelatorio(List<RelatorioRenegociacao> relatorioRenegociacoes, string nomeDoFormato, MemoryStream formato = null);
	}
}
