/*
 * Declares the boleto-import service. It imports a file given by its path and name, validates the
 * imported lines, processes the import batches, and removes or updates them. Batches can be read
 * all at once, by status, by file name or by code, and preencherLinhas asks for their lines to be
 * filled in.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public interface IServicoImportacaoBoletos
    {
        List<BoletosImportacao> ObterTodosBoletosImportados(bool preencherLinhas = false);
        List<BoletosImportacao> ObterTodosBoletosImportadosPor(StatusBoletoImportacaoEnum statusBoletoImportacao);
        BoletosImportacao ObterBoletosImportadosPor(string nomeArquivo);
        BoletosImportacao ObterBoletosImportadosPor(int codigoBoletoImportacao);
        void ImportaBoletosApartirDoArquivo(string nomeELocalArquivo);
        /// <summary>
        /// progressoArgs defaults to null, so callers may leave out progress reporting. The
        /// callback takes two integers and a text.
        /// </summary>
        void ValidarBoletosImportados(List<BoletosImportacaoLinha> boletosImportacaoLinhas, Action<int, int, string> progressoArgs = null);
        void ProcessarBoletosImportados(List<BoletosImportacao> boletosImportacao);
        void RemoverBoletosImportacaoPor(List<BoletosImportacao> boletosImportacao);
        void AtualizarBoletosImportacaoLinas(List<BoletosImportacaoLinha> boletosImportacaoLinhas);
    }
}
