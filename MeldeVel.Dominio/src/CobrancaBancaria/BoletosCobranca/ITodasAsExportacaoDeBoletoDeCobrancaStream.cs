using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Writes boleto and invoice-model PDFs from in-memory streams and returns the name of the file
    /// written, so callers get a path rather than the stream.
    /// </summary>
    public interface ITodasAsExportacaoDeBoletoDeCobrancaStream
    {
        /// <summary>
        /// salvar e obter o nome do arquivo de pdf
        /// </summary>
        /// <param name="boletoEImagem"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="diretorioOuNomeDoArquivo"></param>
        /// <param name="senha"></param>
        /// <returns></returns>
        string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null, string senha = null);

        /// <summary>
        /// Redimenciona a página do boleto passado por parametro, 
        /// É utilizado em todos os lugares que obtém o nome do arquivo de pdf
        /// </summary>
        /// <param name="boletosImpressaoDaNota"></param>
        /// <param name="empresaLocal"></param>
        /// <param name="diretorioOuNomeDoArquivo"></param>
        /// <param name="senha"></param>
        /// <param name="relatoriosModelosFaturas"></param>
        /// <returns></returns>
        string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosImpressaoDaNota, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null, string senha = null, List<RelatorioModeloFatura> relatoriosModelosFaturas = null);

        /// <summary>
        /// Same pattern for an invoice-model report on its own; when diretorioOuNomeDoArquivo is
        /// omitted it defaults to null, as in the boleto overloads.
        /// </summary>
        string SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(RelatorioModeloFatura relatorioModeloFatura, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null);

        /// <summary>
        /// Redimenciona a página do boleto passado por parametro, 
        /// É utilizado em todos os lugares que obtém o nome do arquivo de pdf
        /// </summary>
        /// <param name="boletosImpressaoDaNota"></param>
        /// <returns></returns>
        string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(List<ExportacaoParametro> boletosImpressaoDaNota);
    }
}
