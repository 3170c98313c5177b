/*
 * Storage of remittances: read one by id, several by contract and status, optionally with a date,
 * or by any set of filters. It also checks for a contract's remittances or an already processed
 * file, and includes, updates and removes rows.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// Remittances; Incluir returns the new code. The status Todos reads every state.
    /// </summary>
    public interface ITodasAsRemessaCobranca
    {
        RemessaCobranca ObterPor(int remessaId);
        List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum status);
        List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum status, DateTime data);
        /// <summary>
        /// Accepts any mix of filter interfaces, such as the contract and status ones, as a params
        /// array.
        /// </summary>
        List<RemessaCobranca> ObterPor(params IFiltraRemessaCobranca[] filtros);
        bool ExisteRemessaComContrato(int contratoId);
        /// <summary>
        /// A processed file is identified by its name together with the contract and the remittance
        /// year.
        /// </summary>
        bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId, int anoRemessa);
        int Incluir(RemessaCobranca remessaCobranca);
        void Atualizar(RemessaCobranca remessaCobranca);
        void Remover(RemessaCobranca remessaCobranca);
    }
}
