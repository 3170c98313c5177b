using System;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.Pagamento.Comprovantes
{
    /// <summary>
    /// Prints payment receipts to PDF from the receipt template.
    /// </summary>
    public interface IImpressaoDeComprovante : IDisposable
    {
        MemoryStream ObterLayoutDoComprovante(string nomeDoFormato);

        /// <summary>
        /// Writes the receipts to one PDF and returns its full path; without a template the
        /// standard one is used.
        /// </summary>
        string SalvaPdfComprovanteEObterDiretorio(List<ComprovantePagamento> comprovantes, string diretorioOuNomeDoArquivo, MemoryStream formato = null);

        string FormatarONomeDoArquivoDePdf(ComprovantePagamento comprovantePagamento, string diretorioOuNomeDoArquivo);

        KeyValuePair<ComprovantePagamento, MemoryStream> ObterComprovantesParaImpressao(ComprovantePagamento comprovante, string diretorioOuNomeDoArquivo, MemoryStream formato = null);
    }
}
