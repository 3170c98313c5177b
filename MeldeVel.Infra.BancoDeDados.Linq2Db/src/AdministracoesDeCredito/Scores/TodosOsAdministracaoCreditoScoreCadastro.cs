/*
 * Reads and inserts the single registration record of a credit score on the add-on database,
 * forwarding each call to the inherited Repositorio helpers together with the add-on connection.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// The registration data of the credit consultations, on the add-on database.
    /// </summary>
    public class TodosOsAdministracaoCreditoScoreCadastro : Repositorio<AdministracaoCreditoScoreCadastro>, ITodosOsAdministracaoCreditoScoreCadastro
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsAdministracaoCreditoScoreCadastro(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Unlike the sibling repositories, this goes through ObterSimplesPor and returns one
        /// entity for the score code, not a list.
        /// </summary>
        public AdministracaoCreditoScoreCadastro ObterPor(int scoreCodigo) =>
            ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.ScoreCodigo == scoreCodigo);

        /// <summary>
        /// Inserts one record, so no array conversion is needed.
        /// </summary>
        public void Incluir(AdministracaoCreditoScoreCadastro cadastro) =>
            Incluir(_bancoDeDadosAddon.BancoDeDados, cadastro);
    }
}
