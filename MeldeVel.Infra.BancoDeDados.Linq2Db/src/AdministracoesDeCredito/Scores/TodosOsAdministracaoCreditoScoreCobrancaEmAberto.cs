/*
 * Lists and inserts the open receivable rows of a credit score on the add-on database. Queries
 * filter only on ScoreCodigo, and both operations run through inherited Repositorio helpers on the
 * add-on connection held in the field.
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
    /// The open receivables of the credit consultations, on the add-on database.
    /// </summary>
    public class TodosOsAdministracaoCreditoScoreCobrancaEmAberto : Repositorio<AdministracaoCreditoScoreCobrancaEmAberto>, ITodosOsAdministracaoCreditoScoreCobrancaEmAberto
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        /// <summary>
        /// Only the add-on database is kept here; transaction control and the mapping cache are
        /// handed to the base constructor.
        /// </summary>
        public TodosOsAdministracaoCreditoScoreCobrancaEmAberto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<AdministracaoCreditoScoreCobrancaEmAberto> ObterPor(int scoreCodigo) =>
            ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.ScoreCodigo == scoreCodigo);

        /// <summary>
        /// The list is turned into an array for the base Incluir.
        /// </summary>
        public void Incluir(List<AdministracaoCreditoScoreCobrancaEmAberto> itens) =>
            Incluir(_bancoDeDadosAddon.BancoDeDados, itens.ToArray());
    }
}
