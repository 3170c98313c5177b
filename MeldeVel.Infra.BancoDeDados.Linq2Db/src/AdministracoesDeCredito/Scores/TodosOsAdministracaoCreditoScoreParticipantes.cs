/*
 * Lists and inserts the participant rows of the holdings of a credit score on the add-on database.
 * Besides the lookup by score code, one overload narrows the rows to a single holding document
 * within that score. All calls go through inherited Repositorio helpers on the add-on connection.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// The participants of the holdings of the credit consultations, on the add-on database.
    /// </summary>
    public class TodosOsAdministracaoCreditoScoreParticipantes : Repositorio<AdministracaoCreditoScoreParticipantes>, ITodosOsAdministracaoCreditoScoreParticipantes
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsAdministracaoCreditoScoreParticipantes(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<AdministracaoCreditoScoreParticipantes> ObterPor(int scoreCodigo) =>
            ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.ScoreCodigo == scoreCodigo);

        /// <summary>
        /// Requires an exact match on both DocumentoDaParticipacao and ScoreCodigo; the same
        /// document under another score is not returned.
        /// </summary>
        public List<AdministracaoCreditoScoreParticipantes> ObterPor(string documentoDaParticipacao, int scoreCodigo) =>
            ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.DocumentoDaParticipacao == documentoDaParticipacao && c.ScoreCodigo == scoreCodigo);

        /// <summary>
        /// ToArray copies the list for the base insert.
        /// </summary>
        public void Incluir(List<AdministracaoCreditoScoreParticipantes> itens) =>
            Incluir(_bancoDeDadosAddon.BancoDeDados, itens.ToArray());
    }
}
