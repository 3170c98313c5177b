/*
 * Defines the DDA record store: array insert, single update and removal, and reads by bank code,
 * status id, filters or all records.
 */
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public interface ITodosDda
    {
        void Incluir(Dda[] ddas);
        void Atualizar(Dda dda);
        void Remover(Dda dda);
        IEnumerable<Dda> ObterPor(string codigoBanco);
        IEnumerable<Dda> ObterPor(int statusId);
        IEnumerable<Dda> ObterTodos();
        IEnumerable<Dda> ObterPor(params IFiltroDda[] filtros);
        /// <summary>
        /// Checks whether DDAs exist for a contract, file name and file date; the second overload
        /// also takes a file hash.
        /// </summary>
        bool ExisteDdasParaOArquivoEBanco(int contratoCodigo, string nomeDoArquivo, DateTime dataArquivo);
        bool ExisteDdasParaOArquivoEBanco(int contratoCodigo, string nomeDoArquivo, DateTime dataArquivo, string hashArquivo);
    }
}
