/*
 * Declares the credit-consultation operations. One call consults partners and stores the answers,
 * one registers consulted companies as partners, and one tests the API connection. The rest read
 * the parts of a stored consultation by its score code.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.Parceiros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Credit consultations: asking the bureau's API about partners, reading the stored results
    /// and registering the consulted companies as partners in SAP.
    /// </summary>
    public interface IServicoAdministracaoCreditoScore
    {
        List<AdministracaoCreditoScore> ObterPor(FiltroAdministracaoCreditoScore filtro);
        /// <summary>
        /// The progress callback, when given, receives the total, the current position and a
        /// message.
        /// </summary>
        void ProcessarScore(ConvenioAdminCredito convenio, List<Parceiro> parceiros, Action<int, int, string> progresso = null);
        /// <summary>
        /// Takes the agreement too; ServicoAdministracaoCreditoScore uses its address names on the
        /// partner it creates.
        /// </summary>
        void CadastarParceiroNoSap(List<AdministracaoCreditoScore> scores, ConvenioAdminCredito convenio, Action<int, int, string> progresso = null);
        /// <summary>
        /// Returns the integration's answer as text, after configuring the integration from the
        /// agreement.
        /// </summary>
        string TestarComunicacao(ConvenioAdminCredito convenio);
        AdministracaoCreditoScoreCadastro ObterCadastro(int scoreCodigo);
        /// <summary>
        /// agrupado defaults to true, so callers get one line per document unless they pass false.
        /// </summary>
        List<AdministracaoCreditoScoreCobrancaEmAberto> ObterCobrancasEmAberto(int scoreCodigo, bool agrupado = true);
        List<AdministracaoCreditoScoreProtesto> ObterProtestos(int scoreCodigo);
        List<AdministracaoCreditoScoreDebito> ObterDebitos(int scoreCodigo);
        List<AdministracaoCreditoScoreAtividade> ObterAtividade(int scoreCodigo);
        List<AdministracaoCreditoScoreEmpresa> ObterEmpresas(int scoreCodigo);
        List<AdministracaoCreditoScoreSocio> ObterSocios(int scoreCodigo);
        List<AdministracaoCreditoScoreEndereco> ObterEnderecos(int scoreCodigo);
        List<AdministracaoCreditoScoreContato> ObterContatos(int scoreCodigo);
        List<AdministracaoCreditoScoreUltimaConsulta> ObterUltimasConsultas(int scoreCodigo);
        List<AdministracaoCreditoScoreEmpresasAntecessora> ObterEmpresasAntecessora(int scoreCodigo);
        List<AdministracaoCreditoScoreFaturamentoPositivo> ObterFaturamentoPositivo(int scoreCodigo);
        List<AdministracaoCreditoScoreHistoricoDePagamento> ObterHistoricoDePagamentos(int scoreCodigo);
        /// <summary>
        /// Narrows the payment history to one Identificador within one score.
        /// </summary>
        List<AdministracaoCreditoScoreHistoricoDePagamento> ObterHistoricoDePagamentosPorIdentificadorEScoreId(int identificador, int scoreCodigo);
        List<AdministracaoCreditoScoreParticipacoes> ObterParticipacoes(int scoreCodigo);
        /// <summary>
        /// Participants are matched to a participation by that participation's document, within one
        /// score.
        /// </summary>
        List<AdministracaoCreditoScoreParticipantes> ObterParticipantesPorParticipacaoEScore(string documentoDaParticipacao, int scoreCodigo);
    }
}
