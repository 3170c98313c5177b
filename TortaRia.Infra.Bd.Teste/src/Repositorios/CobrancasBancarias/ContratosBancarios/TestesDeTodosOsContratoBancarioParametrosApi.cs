/*
 * Integration tests for the repository of API parameters (name/value pairs per bank contract), run
 * against the add-on database. Preparar empties the table and reseeds it. The tests expect the
 * seed data to give contract 10 two parameters, one of them "ClientId", and contract 20 exactly
 * one. Changes made through the repository are checked by reading rows back through the test
 * database helper, matched by key or contract.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsContratoBancarioParametrosApi
    {
        private const string Tabela = "IV_IB_ParametrosApi";

        private readonly ITodosOsContratoBancarioParametrosApi _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDeTodosOsContratoBancarioParametrosApi(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioParametrosApi>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_parametros_api_pelo_contrato()
        {
            Preparar();

            var resultado = _repositorio.ObterTodosPor(10);

            Assert.Equal(2, resultado.Count);
            // Assert.Single with a predicate both finds the "ClientId" row and fails if that name
            // appears more than once for the contract.
            var parametro = Assert.Single(resultado, x => x.Nome == "ClientId");
            Assert.True(parametro.Codigo > 0);
            Assert.Equal(10, parametro.ContratoCodigo);
            Assert.Equal("cliente-1", parametro.Valor);
        }

        [Fact]
        public void Deve_incluir_parametros_api()
        {
            // Only clears the table; the filter on contract 30 below then counts just the row
            // inserted here.
            Limpar();

            _repositorio.Incluir(new List<ContratoBancarioParametrosApi>
            {
                new() { ContratoCodigo = 30, Nome = "Token", Valor = "abc" }
            });

            // The filter runs in memory over every row, which is enough for a table that this test
            // has just emptied.
            var resultado = _banco.ObterTodos<ContratoBancarioParametrosApi>(_bancoDoAddon).Where(x => x.ContratoCodigo == 30).ToList();
            Assert.Single(resultado);
            Assert.Equal("abc", resultado.First().Valor);
        }

        [Fact]
        public void Deve_atualizar_parametros_api()
        {
            Preparar();
            // Assumes contract 20 has one seed row; its key, loaded here, is what lets Atualizar
            // match the stored row.
            var parametro = _banco.ObterPor<ContratoBancarioParametrosApi>(x => x.ContratoCodigo == 20, _bancoDoAddon);
            parametro.Valor = "boleto.read";

            _repositorio.Atualizar(new List<ContratoBancarioParametrosApi> { parametro });

            var resultado = _banco.ObterPor<ContratoBancarioParametrosApi>(x => x.Codigo == parametro.Codigo, _bancoDoAddon);
            Assert.Equal("boleto.read", resultado.Valor);
        }

        [Fact]
        public void Deve_remover_parametros_api()
        {
            Preparar();
            var parametro = _banco.ObterPor<ContratoBancarioParametrosApi>(x => x.ContratoCodigo == 20, _bancoDoAddon);

            _repositorio.Remover(new List<ContratoBancarioParametrosApi> { parametro });

            // The key was read before the delete, so this checks that exact row is gone and not
            // just any row of contract 20.
            Assert.Null(_banco.ObterPor<ContratoBancarioParametrosApi>(x => x.Codigo == parametro.Codigo, _bancoDoAddon));
        }

        [Fact]
        public void Deve_remover_parametros_api_pelo_contrato()
        {
            Preparar();

            _repositorio.Remover(10);

            Assert.Empty(_repositorio.ObterTodosPor(10));
            // The surviving contract-20 row shows that Remover(10) deletes only the rows of
            // contract 10.
            Assert.Single(_repositorio.ObterTodosPor(20));
        }

        /// <summary>
        /// Clearing before seeding keeps the per-contract counts fixed at two and one even when
        /// tests run in a different order.
        /// </summary>
        private void Preparar()
        {
            Limpar();
            foreach (Dictionary<string, object> valores in DadosDeContratoBancarioParaTeste.ObterParametrosApi())
                _banco.Inserir(Tabela, valores, _bancoDoAddon);
        }

        private void Limpar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
        }
    }
}
