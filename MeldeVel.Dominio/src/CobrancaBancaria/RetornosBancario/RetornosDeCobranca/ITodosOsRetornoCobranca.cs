using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Repository of bank returns; Incluir returns the code of the new return.
    /// </summary>
    public interface ITodosOsRetornoCobranca
    {
        RetornoCobranca ObterPor(int codigo);
        /// <summary>
        /// Returns imported from a file of that name (case aside) in the year of that date.
        /// </summary>
        List<RetornoCobranca> ObterPor(string descricao, DateTime dataDoArquivo);
        /// <summary>
        /// Returns of the contract in that status; NaoVerificado gives every status.
        /// </summary>
        List<RetornoCobranca> ObterPor(int contratoId, RetornoCobrancaStatusEnum status);
        List<RetornoCobranca> ObterPor(params IFiltraRetornoCobranca[] filtros);
        bool ExisteRetornoComContrato(int contratoId);
        int Incluir(RetornoCobranca retornoCobranca);
        void Atualizar(RetornoCobranca retornoCobranca);
        /// <summary>
        /// Writes only the processing data: status, attempts, error, user and date.
        /// </summary>
        void AtualizarDados(RetornoCobranca retornoCobranca);
        void Remover(RetornoCobranca retornoCobranca);
    }
}
