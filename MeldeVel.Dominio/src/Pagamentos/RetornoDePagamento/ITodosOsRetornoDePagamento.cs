/*
 * Declares the storage contract for RetornoDeOrdemDePagamento records. It covers lookups by
 * contract, status, code or composable filters, along with insert, update and delete. It also
 * provides two existence checks keyed on contract code, file name and file date.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public interface ITodosOsRetornoDePagamento
    {
        List<RetornoDeOrdemDePagamento> ObterTodosPorCodigoDoContrato(int codigoDoContrato);
        /// <summary>
        /// limiteDeLinhas defaults to 0 and nrTentativaProcessamento to null, so callers may pass
        /// only the status and the contract code.
        /// </summary>
        List<RetornoDeOrdemDePagamento> ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento tiposDeStatus, int codigoDoContrato, int limiteDeLinhas = 0, int? nrTentativaProcessamento = null);
        List<RetornoDeOrdemDePagamento> ObterTodos();
        RetornoDeOrdemDePagamento ObterPeloCodigo(int? codigo);

        int Incluir(RetornoDeOrdemDePagamento ordemDePagamento);
        void Remover(int[] codigos);
        void Atualizar(RetornoDeOrdemDePagamento ordemDePagamento);

        bool ExisteRetornoComNomeDeArquivoECodigoDeContrato(int codigoDeContrato, string nomeDoArquivo,
            DateTime dataArquivo);
        /// <summary>
        /// Takes the same arguments as the check above plus a hashArquivo string.
        /// </summary>
        bool ExisteRetornoComMesmoHashECodigoDeContrato(int codigoDeContrato, string nomeDoArquivo,
            DateTime dataArquivo, string hashArquivo);
        /// <summary>
        /// Accepts any number of IFiltraRetornoDeOrdemDePagamento objects, each supplying a lambda
        /// expression over RetornoDeOrdemDePagamento; a call with no filters is legal C#.
        /// </summary>
        List<RetornoDeOrdemDePagamento> ObterPor(params IFiltraRetornoDeOrdemDePagamento[] filtros);
    }
}
