using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    /// <summary>
    /// Returns of direct debits in current account: a contract's returns by their filters, their
    /// lines, and the reading of a return file into a return and its lines.
    /// </summary>
    public interface IServicoDeRetornoDeDebitoCc
    {
        /// <summary>
        /// A filter left empty (contract 0, no dates, no status) adds no condition.
        /// </summary>
        List<RetornoDeDebitoCc> ObterPor(int contratoId, DateTime? dataDoArquivoDe, DateTime? dataDoArquivoAte,
            DateTime? dataDoProcessoDe, DateTime? dataDoProcessoAte, List<int> statusIds);

        List<RetornoDeDebitoCcLinha> ObterLinhas(int retornoId);

        /// <summary>
        /// Reads the file with the contract's return layout into an open return, one line a debit.
        /// </summary>
        RetornoDeDebitoCc AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, Action<int, int, string> barraDeProgresso = null);
    }
}
