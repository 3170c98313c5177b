/*
 * Integration tests for the partner payment-method repository, run against the test database
 * supplied by the shared fixture. Each query test first calls Preparar, which empties table CRD2
 * and reinserts the fixed test rows, so the counts asserted do not depend on what earlier tests
 * left behind. The mapping test calls the repository's non-public DefinirExtrutura through
 * reflection on a fresh schema and checks only the table and column names.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Belonging to this xUnit collection keeps these tests from running in parallel with the other
    /// tests in it, which also clear and refill shared tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioFormaDePagamentoParceiro
    {
        /// <summary>
        /// Used for both seeding and the mapping assertion, so the test fails if the repository
        /// maps to a different table than the one being filled.
        /// </summary>
        private const string Tabela = "CRD2";

        private readonly ITodasAsFormaDePagamentoParceiro _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly IEmpresaLogada _empresa;

        public TestesDoRepositorioFormaDePagamentoParceiro(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsFormaDePagamentoParceiro>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _empresa = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        }

        [Fact]
        public void Deve_obter_formas_de_pagamento_do_parceiro()
        {
            Preparar();

            // With null as the second argument, the seeded rows are still expected to come back:
            // two methods for partner F000001.
            var formasDePagamento = _repositorio.ObterTodasPor("F000001", null);

            Assert.Equal(2, formasDePagamento.Count);
            // Sorting makes the comparison independent of the order in which the repository
            // returns rows.
            Assert.Equal(["BOLETO", "PIX"], formasDePagamento.Select(x => x.CodigoPagamento).OrderBy(x => x));
        }

        [Fact]
        public void Deve_retornar_lista_vazia_para_parceiro_sem_forma_de_pagamento()
        {
            Preparar();

            // An unknown partner code must produce an empty collection rather than null, or
            // Assert.Empty would fail.
            Assert.Empty(_repositorio.ObterTodasPor("INEXISTENTE", _empresa.CompanyDb));
        }

        [Fact]
        public void Deve_obter_todas_as_formas_de_pagamento()
        {
            Preparar();

            // Three is the number of rows Preparar seeds across all partners.
            Assert.Equal(3, _repositorio.ObterTodas(_empresa.CompanyDb).Count);
        }

        [Fact]
        public void Deve_definir_mapeamento_da_forma_de_pagamento()
        {
            // A new MappingSchema keeps this check apart from the mapping the fixture's provider
            // already built.
            var schema = new MappingSchema();
            var mapeador = new FluentMappingBuilder(schema);

            // The method name is matched as a string, so renaming DefinirExtrutura makes GetMethod
            // return null and the Invoke call throw.
            typeof(TodasAsFormaDePagamentoParceiro)
                .GetMethod("DefinirExtrutura", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(_repositorio, [mapeador]);

            // Build has to run before the descriptor is read, or the fluent configuration is not
            // applied to the schema.
            mapeador.Build();

            var mapeamento = schema.GetEntityDescriptor(typeof(FormaDePagamentoParceiro));

            Assert.Equal(Tabela, mapeamento.TableName);
            Assert.Equal("CardCode", mapeamento.Columns.Single(x => x.MemberName == "CodigoParceiro").ColumnName);
            Assert.Equal("PymCode", mapeamento.Columns.Single(x => x.MemberName == "CodigoPagamento").ColumnName);
        }

        private void Preparar()
        {
            // The table is cleared before inserting so repeated runs do not accumulate duplicate
            // rows.
            _banco.LimparTabela(Tabela);
            DadosDeFormaDePagamentoParceiroParaTeste.ObterFormasParaTeste()
                .ForEach(x => _banco.Inserir(Tabela, x));
        }
    }
}
