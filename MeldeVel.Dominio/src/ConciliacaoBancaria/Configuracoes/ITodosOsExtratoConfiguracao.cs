/*
 * Declares storage for statement configurations: single lookup by id or bank, lists of all, by
 * certificate, by bank, by ids or integrated with the API, plus insert, bulk update, removal and
 * an API-data update.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public interface ITodosOsExtratoConfiguracao
    {
        ExtratoConfiguracao ObterPor(int id);
        ExtratoConfiguracao ObterPor(string banco);
        List<ExtratoConfiguracao> ObterTodas();
        List<ExtratoConfiguracao> ObterTodosPor(int certificadoApiId);
        /// <summary>
        /// Answers only yes or no for a certificate id, where ObterTodosPor(int) loads the matching
        /// configurations.
        /// </summary>
        Boolean ExistemContratosComCertificado(int certificadoApiId);
        /// <summary>
        /// Incluir takes one configuration and returns an int, while Atualizar takes a list and
        /// Remover an array and both return nothing.
        /// </summary>
        int Incluir(ExtratoConfiguracao extratoConfiguracao);
        void Atualizar(List<ExtratoConfiguracao> extratoConfiguracao);
        void Remover(ExtratoConfiguracao[] extratoConfiguracao);
        void AtualizarDadosApi(ExtratoConfiguracao extrato);
        List<ExtratoConfiguracao> ObterTodasPorIds(List<int> ids);
        List<ExtratoConfiguracao> ObterTodosPor(string banco);
        List<ExtratoConfiguracao> ObterIntegradasAVanApi();
    }
}
