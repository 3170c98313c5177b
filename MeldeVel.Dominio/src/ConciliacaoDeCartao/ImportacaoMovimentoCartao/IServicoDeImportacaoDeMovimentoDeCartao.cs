/*
 * Declares the card statement import service. It opens a file or stream under a TipoDeConciliacao
 * and returns an int, reads imports by one code, by a list of codes or by filters, with or without
 * their lines, and approves, cancels or removes them. ImportacaoAutomatica drives imports from a
 * ConsolidadorDeCartao.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Imports card statements (files, streams or web services) into movements, and approves,
    /// cancels or removes the imports.
    /// </summary>
    public interface IServicoDeImportacaoDeMovimentoDeCartao
    {
        /// <summary>
        /// Both properties are settable state on the instance, so whatever is set here applies to
        /// every later call made through the same object.
        /// </summary>
        bool ChamadoPeloServico { get; set; }
        Action<string, object> LogDeErroServico { get; set; }
        /// <summary>
        /// Only the file name is required. The type defaults to TipoDeConciliacao.Nenhuma, and the
        /// origin list and the progress callback default to null.
        /// </summary>
        int Aberto(string fileName, TipoDeConciliacao tipoDeConciliacao = TipoDeConciliacao.Nenhuma, List<OrigemDeImportacaoDeCartao> origemDeImportacaoDeCartao = null, Action<int, int, string> barraProgresso = null);
        /// <summary>
        /// The stream overload takes the name separately from the content, has no defaults and
        /// accepts no progress callback.
        /// </summary>
        int Aberto(string nomeDoArquivo, Stream conteudo, TipoDeConciliacao tipoDeConciliacao);
        ImportacaoDeMovimentoDeCartao ObterPor(int importacaoDeMovimentoCodigo);
        List<ImportacaoDeMovimentoDeCartao> ObterPor(List<int> importacaoDeMovimentoCodigos);
        List<ImportacaoDeMovimentoDeCartao> ObterPor(params IFiltraImportacaoDeMovimentoDeCartao[] filtros);
        ImportacaoDeMovimentoDeCartao ObterPorComLinhas(int codigo);
        void Remover(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao);
        void Aprovar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento);
        void Cancelar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento);
        /// <summary>
        /// Takes the same optional Action&lt;int, int, string&gt; progress callback as the file
        /// overload and returns a List&lt;int&gt;.
        /// </summary>
        List<int> ImportacaoAutomatica(ConsolidadorDeCartao consolidador, Action<int, int, string> barraProgresso = null);
        /// <summary>
        /// One observacao string is applied across the whole list of lines given.
        /// </summary>
        void SalvarObservacaoMovimentoDeCartao(List<ImportacaoDeMovimentoDeCartaoLinha> importacaoDeMovimentoDeCartaoLinhas, string observacao);
        string ObterCredenciamento(ContratoDeCartaoDeCredito contratoCartao);
    }
}
