/*
 * Persistence contract for cheque remittances. It reads by id, by contract and status with an
 * optional date, or by filters. It checks whether a contract has any remittance and whether a file
 * name has been processed for a contract. It also inserts, updates and removes remittances.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    public interface ITodasAsCustodiaDeChequeRemessa
    {
        CustodiaDeChequeRemessa ObterPor(int remessaId);
        List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusId);
        List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusId, DateTime data);
        /// <summary>
        /// Because of params, this can be called with no filters at all.
        /// </summary>
        List<CustodiaDeChequeRemessa> ObterPor(params IFiltraCustodiaDeChequeRemessa[] filtros);
        bool ExisteRemessaComContrato(int contratoId);
        /// <summary>
        /// Returns an int, unlike Atualizar and Remover, which return nothing.
        /// </summary>
        int Incluir(CustodiaDeChequeRemessa remessa);
        void Atualizar(CustodiaDeChequeRemessa remessa);
        void Remover(CustodiaDeChequeRemessa remessa);

        /// <summary>
        /// Takes both a file name and a contract id.
        /// </summary>
        bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId);
    }
}
