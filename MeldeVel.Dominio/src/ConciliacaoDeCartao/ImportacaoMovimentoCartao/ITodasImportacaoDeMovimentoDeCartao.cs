using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Persistence of the imported card statements.
    /// </summary>
    public interface ITodasImportacaoDeMovimentoDeCartao
    {
        int Incluir(ImportacaoDeMovimentoDeCartao importacaoDeMovimento);
        void Atualizar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento);
        void Remover(ImportacaoDeMovimentoDeCartao importacaoDeMovimento);
        ImportacaoDeMovimentoDeCartao ObterPor(int codigo);
        List<ImportacaoDeMovimentoDeCartao> ObterPor(List<int> codigos);
        List<ImportacaoDeMovimentoDeCartao> ObterPor(params IFiltraImportacaoDeMovimentoDeCartao[] filtros);
        List<ImportacaoDeMovimentoDeCartao> ObterTodas();
        bool ExisteMovimentoComNomeDeArquivoEConsolidador(string consolidadorCodigo, string fileName);
        /// <summary>
        /// The names of the files already imported for the consolidator in the period, by layout.
        /// </summary>
        Dictionary<string, List<string>> ObterArquivosImportados(string consolidador, DateTime dataOperacaoInicio, DateTime dataOperacaoFim);
    }
}
