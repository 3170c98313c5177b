/*
 * Checks that TodasAsTaxOneEntidade, built over a migrated test database with a mocked cloud
 * environment, returns only the entity rows whose company database matches the one it is asked
 * for. Each test clears the entity table, inserts rows made by DadosDeTaxOneEntidadeParaTeste and
 * queries by the fixture's company database. Where rows are expected, ValidarEntidade compares
 * each one field by field.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.TaxOne;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne
{
    /// <summary>
    /// Sharing this collection keeps these tests from running alongside the other repository tests
    /// that clear the same database.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsTaxOneEntidade
    {
        /// <summary>
        /// The matriz and the filial are inserted with the company database. The third entity uses
        /// another database and must be left out.
        /// </summary>
        private const int QuantidadeDeEntidadesDaEmpresa = 2;
        private readonly TodasAsTaxOneEntidade _todasAsTaxOneEntidade;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDeDadosDaEmpresa;

        public TesteTodasAsTaxOneEntidade(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            // Only the environment mock is passed explicitly; other constructor parameters come
            // from the provider.
            _todasAsTaxOneEntidade = ActivatorUtilities.CreateInstance<TodasAsTaxOneEntidade>(fixture.Provider, 
                DadosDeTaxOneEntidadeParaTeste.ObterTipoDeAmbienteCloud());
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        [Fact]
        public void Deve_ser_possivel_obter_as_entidades_vinculadas_ao_banco_da_empresa()
        {
            var entidadeMatriz = DadosDeTaxOneEntidadeParaTeste.ObterEntidade(
                DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz, _bancoDeDadosDaEmpresa);
            var entidadeFilial = DadosDeTaxOneEntidadeParaTeste.ObterEntidade(
                DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeFilial, _bancoDeDadosDaEmpresa);
            var entidadeDeOutraEmpresa = DadosDeTaxOneEntidadeParaTeste.ObterEntidade(
                DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeDeOutraEmpresa, DadosDeTaxOneEntidadeParaTeste.BancoDeDadosDeOutraEmpresa);

            _banco.LimparTabela(DadosDeTaxOneEntidadeParaTeste.TabelaDeEntidade);
            // Rows for three entities are inserted in one call: codes 1 and 2 under the company
            // database and code 3 under BancoDeDadosDeOutraEmpresa.
            _banco.Inserir(DadosDeTaxOneEntidadeParaTeste.TabelaDeEntidade, [
                DadosDeTaxOneEntidadeParaTeste.ObterColunasDaEntidade(entidadeMatriz),
                DadosDeTaxOneEntidadeParaTeste.ObterColunasDaEntidade(entidadeFilial),
                DadosDeTaxOneEntidadeParaTeste.ObterColunasDaEntidade(entidadeDeOutraEmpresa),
            ]);

            var resultado = _todasAsTaxOneEntidade.ObterPor(_bancoDeDadosDaEmpresa);

            // Two results prove entity 3 was filtered out. First then picks each expected entity
            // by code.
            Assert.Equal(QuantidadeDeEntidadesDaEmpresa, resultado.Count);
            ValidarEntidade(entidadeMatriz, resultado.First(x => x.Codigo == entidadeMatriz.Codigo));
            ValidarEntidade(entidadeFilial, resultado.First(x => x.Codigo == entidadeFilial.Codigo));
        }

        [Fact]
        public void Deve_devolver_lista_vazia_quando_nao_ha_entidade_vinculada_ao_banco_da_empresa()
        {
            var entidadeDeOutraEmpresa = DadosDeTaxOneEntidadeParaTeste.ObterEntidade(
                DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeDeOutraEmpresa,
                DadosDeTaxOneEntidadeParaTeste.BancoDeDadosDeOutraEmpresa);

            _banco.LimparTabela(DadosDeTaxOneEntidadeParaTeste.TabelaDeEntidade);
            _banco.Inserir(DadosDeTaxOneEntidadeParaTeste.TabelaDeEntidade, DadosDeTaxOneEntidadeParaTeste.ObterColunasDaEntidade(entidadeDeOutraEmpresa));

            // With only another company's entity in the table, ObterPor is expected to return an
            // empty list rather than null.
            var resultado = _todasAsTaxOneEntidade.ObterPor(_bancoDeDadosDaEmpresa);

            Assert.Empty(resultado);
        }

        private void ValidarEntidade(TaxOneEntidade? objetoEsperado, TaxOneEntidade? objetoDoBanco)
        {
            // Asserting non-null first lets the following comparisons use the null-forgiving
            // operator without risking a null reference.
            Assert.NotNull(objetoDoBanco);
            Assert.Equal(objetoEsperado!.Codigo, objetoDoBanco!.Codigo);
            Assert.Equal(objetoEsperado.RazaoSocial, objetoDoBanco.RazaoSocial);
            Assert.Equal(objetoEsperado.NomeFantasia, objetoDoBanco.NomeFantasia);
            Assert.Equal(objetoEsperado.Cnpj, objetoDoBanco.Cnpj);
            Assert.Equal(objetoEsperado.InscricaoEstadual, objetoDoBanco.InscricaoEstadual);
            Assert.Equal(objetoEsperado.InscricaoMunicipal, objetoDoBanco.InscricaoMunicipal);
            Assert.Equal(objetoEsperado.EmpresaDb, objetoDoBanco.EmpresaDb);
            Assert.Equal(objetoEsperado.Matriz, objetoDoBanco.Matriz);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        }
    }
}
