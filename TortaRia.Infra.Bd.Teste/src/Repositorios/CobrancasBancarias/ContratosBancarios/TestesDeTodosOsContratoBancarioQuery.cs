/*
 * Integration tests for the repository of per-contract queries, run against table
 * IV_IB_ContratoBancarioQuery in the add-on database whose name is resolved from
 * IBancoDeDadosAddon. Each test first resets the table, either emptying it or emptying it and
 * seeding rows from DadosDeContratoBancarioParaTeste. It then makes one repository call and checks
 * the outcome by reading the table directly through IBancoDeDadosParaTeste instead of through the
 * repository under test.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios
{
    /// <summary>
    /// xUnit runs tests of one named collection sequentially, which these tests rely on because
    /// they clear and refill a shared table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsContratoBancarioQuery
    {
        private const string Tabela = "IV_IB_ContratoBancarioQuery";

        private readonly ITodosOsContratoBancarioQuery _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDeTodosOsContratoBancarioQuery(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioQuery>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_query_pelo_codigo()
        {
            Preparar();

            // The generated Codigo is not known in advance, so the expected row is located by
            // contract 10 and data source "Cliente" first, and its Codigo then drives the
            // repository lookup.
            var enperado = _banco.ObterPor<ContratoBancarioQuery>(x => (x.ContratoCodigo == 10 && x.NomeDataSource == "Cliente"), _bancoDoAddon);
            var obtido = _repositorio.ObterPor(enperado.Codigo);

            Assert.Equal(enperado.Codigo, obtido.Codigo);
            Assert.Equal(10, obtido.ContratoCodigo);
            Assert.Equal("Cliente", obtido.NomeDataSource);
            Assert.Equal("SELECT CardCode FROM OCRD", obtido.Query);
            Assert.True(obtido.Habilitada);
        }

        [Fact]
        public void Deve_obter_queries_pelo_contrato()
        {
            Preparar();

            var obtido = _repositorio.ObterPorContrato(10);

            // Passes only while the seed data holds exactly two rows for contract 10.
            Assert.Equal(2, obtido.Count);
        }

        [Fact]
        public void Deve_incluir_queries()
        {
            // Only clears the table, so the row for contract 30 is the sole row and the lookup
            // below cannot match seeded data.
            Limpar();

            _repositorio.Incluir([ new ()
            {
                ContratoCodigo = 30,
                NomeDataSource = "Banco",
                Query = "SELECT BankCode",
                Habilitada = true,
            } ]);

            var queryDoBancoObtido = _banco.ObterPor<ContratoBancarioQuery>(x => x.ContratoCodigo == 30, _bancoDoAddon);

            Assert.Equal("Banco", queryDoBancoObtido.NomeDataSource);
        }

        [Fact]
        public void Deve_atualizar_queries()
        {
            Preparar();

            var query = _banco.ObterPor<ContratoBancarioQuery>(x => x.ContratoCodigo == 20, _bancoDoAddon);
            query.Query = "SELECT atualizado";
            _repositorio.Atualizar([query]);

            // Rereads by Codigo straight from the table, so the assertion sees the persisted value
            // rather than the edited in-memory object.
            var obtido = _banco.ObterPor<ContratoBancarioQuery>(x => x.Codigo == query.Codigo, _bancoDoAddon);

            Assert.Equal("SELECT atualizado", obtido.Query);
        }

        [Fact]
        public void Deve_remover_queries()
        {
            Preparar();

            var query = _banco.ObterPor<ContratoBancarioQuery>(x => x.ContratoCodigo == 20, _bancoDoAddon);
            _repositorio.Remover([query]);

            var obtido = _banco.ObterPor<ContratoBancarioQuery>(x => x.Codigo == query.Codigo, _bancoDoAddon);

            // The test helper is expected to return null when no row matches the removed Codigo.
            Assert.Null(obtido);
        }

        private void Preparar()
        {
            // Clearing before inserting keeps seed rows from piling up across tests that share the
            // table.
            Limpar();

            foreach (var query in DadosDeContratoBancarioParaTeste.ObterQueries())
            {
                _banco.Inserir(Tabela, query, _bancoDoAddon);
            }
        }

        private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
