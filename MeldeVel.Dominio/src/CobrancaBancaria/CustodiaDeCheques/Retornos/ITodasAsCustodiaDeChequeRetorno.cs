/*
 * Declares lookup, existence-check and write operations for cheque custody return files. Lookups
 * work by code, by file name and date, by contract and status, or by any set of filters. Incluir
 * returns an int.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public interface ITodasAsCustodiaDeChequeRetorno
    {
        CustodiaDeChequeRetorno ObterPor(int codigo);
        /// <summary>
        /// Looks up return files by name and file date.
        /// </summary>
        List<CustodiaDeChequeRetorno> ObterPor(string nomeDoArquivo, DateTime dataDoArquivo);
        List<CustodiaDeChequeRetorno> ObterPor(int contratoId, CustodiaDeChequeRetornoStatusEnum statusEnum);
        /// <summary>
        /// Filters go in as a params array, so several can be combined in one call.
        /// </summary>
        List<CustodiaDeChequeRetorno> ObterPor(params IFiltraCustodiaDeChequeRetorno[] filtros);
        /// <summary>
        /// Tells whether the contract has any return, alongside ExisteRemessaComContrato on
        /// remittances.
        /// </summary>
        bool ExisteRetornoComContrato(int contratoId);
        int Incluir(CustodiaDeChequeRetorno retorno);
        void Atualizar(CustodiaDeChequeRetorno retorno);
        void Remover(CustodiaDeChequeRetorno retorno);
    }
}
