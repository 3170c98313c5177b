/*
 * Integration tests for the statement processing history repository, run against a test database.
 * Each test empties the history table, seeds it either through the repository or directly through
 * the database helper, then calls the repository's insert, query-by-statement or
 * remove-by-statement method. It reads the rows back through the helper and compares them with
 * expected objects from the shared test-data class. Rows are found by their user name, because the
 * keys are only known after the rows are stored.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos
{
    /// <summary>
    /// Every test class in this xUnit collection shares the fixture, and xUnit runs the
    /// collection's tests one after another. That is why each test can clear and reseed the same
    /// table without racing the others.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsExtratoProcessamentoHistorico
    {
        private readonly ITodosOsProcessamentoExtratoHistorico _todosOsExtratoProcessamentoHistorico;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// The helper's clear and seed calls take this raw table name. Reads go through ObterTodos
        /// and ObterPor for the entity type, so both have to refer to the same table.
        /// </summary>
        private const string TabelaExtratoProcessamentoHistorico = "IV_IB_ExtratoProcessamentoHistorico";

        /// <summary>
        /// The repository under test and the database helper both come from the fixture's service
        /// provider. This means they use whatever connection setup the fixture registered.
        /// </summary>
        public TesteTodosOsExtratoProcessamentoHistorico(TesteFixture fixture)
        {
            _todosOsExtratoProcessamentoHistorico = fixture.Provider.GetRequiredService<ITodosOsProcessamentoExtratoHistorico>()
                                                    ?? throw new System.Exception("Serviço ITodosOsProcessamentoExtratoHistorico não encontrado");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_incluir_historicos_de_processamento_de_extrato()
        {
            // The table is emptied first so rows left by other tests in the collection cannot
            // change the counts asserted below.
            _banco.LimparTabela(TabelaExtratoProcessamentoHistorico);

            var primeiroHistorico = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterPrimeiroProcessamentoDoBeldeLor();
            var reprocessamentoHistorico = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterReprocessamentoDoBeldeLor();

            // Both entries go through the repository in a single Incluir call, so this one call
            // must persist every item it is given.
            _todosOsExtratoProcessamentoHistorico.Incluir([primeiroHistorico, reprocessamentoHistorico]);

            var historicosIncluidos = _banco.ObterTodos<ExtratoProcessamentoHistorico>();

            // First throws if no stored row has this user name. A missing row therefore fails the
            // test here, before the count assertion runs.
            var historicoIncluido = historicosIncluidos.First(x => x.UsuarioProcesso == "manager");
            var reprocessamentoIncluido = historicosIncluidos.First(x => x.UsuarioProcesso == "usuario.conciliacao");

            Assert.Equal(2, historicosIncluidos.Count);
            // The stored rows must carry nonzero, distinct keys. Only the keys are checked here,
            // because the field comparison below leaves Codigo out.
            Assert.NotEqual(0, historicoIncluido.Codigo);
            Assert.NotEqual(0, reprocessamentoIncluido.Codigo);
            Assert.NotEqual(historicoIncluido.Codigo, reprocessamentoIncluido.Codigo);

            // The field-only comparison is used because the in-memory originals are compared
            // without their keys.
            ValidarDadosDoExtratoProcessamentoHistorico(primeiroHistorico, historicoIncluido);
            ValidarDadosDoExtratoProcessamentoHistorico(reprocessamentoHistorico, reprocessamentoIncluido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_historicos_pelo_codigo_do_extrato()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoHistorico);
            // The seeded set has three rows: two for the BeldeLor statement, keyed by the users
            // manager and usuario.conciliacao, and one Itaú row keyed by usuario.tesouraria. The
            // count of 3 in the last test depends on this.
            _banco.Inserir(TabelaExtratoProcessamentoHistorico, DadosDeExtratoProcessamentoHistoricoParaTeste.ObterHistoricosDosExtratosParaTeste());

            var primeiroHistoricoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterPrimeiroProcessamentoDoBeldeLor();
            var reprocessamentoHistoricoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterReprocessamentoDoBeldeLor();

            // The expected objects are built fresh, so their keys are copied from the seeded rows.
            // This lets the full comparison, key included, be used. The lookup by user name relies
            // on each user appearing on exactly one seeded row.
            primeiroHistoricoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "manager").Codigo;
            reprocessamentoHistoricoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "usuario.conciliacao").Codigo;

            // Extrato 423 must be the statement that owns both BeldeLor rows in the seeded
            // data. The Itaú row must belong to a different statement, or the count of 2 fails.
            var historicosDoExtrato = _todosOsExtratoProcessamentoHistorico.ObterPor(new FiltraExtratoProcessamentoHistorico { ExtratoId = 423 });

            Assert.Equal(2, historicosDoExtrato.Count);
            ValidarExtratoProcessamentoHistorico(primeiroHistoricoEsperado, historicosDoExtrato.First(x => x.UsuarioProcesso == "manager"));
            ValidarExtratoProcessamentoHistorico(reprocessamentoHistoricoEsperado, historicosDoExtrato.First(x => x.UsuarioProcesso == "usuario.conciliacao"));
        }

        [Fact]
        public void Nao_deve_obter_historicos_de_extrato_sem_processamento()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoHistorico);
            _banco.Inserir(TabelaExtratoProcessamentoHistorico, DadosDeExtratoProcessamentoHistoricoParaTeste.ObterHistoricosDosExtratosParaTeste());

            // No seeded row has ExtratoId 999, so the filter must return an empty result rather
            // than fail.
            var historicosDoExtrato =
                _todosOsExtratoProcessamentoHistorico.ObterPor(new FiltraExtratoProcessamentoHistorico { ExtratoId = 999 });

            Assert.Empty(historicosDoExtrato);
        }

        [Fact]
        public void Deve_ser_possivel_remover_historicos_pelo_codigo_do_extrato()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoHistorico);
            _banco.Inserir(TabelaExtratoProcessamentoHistorico, DadosDeExtratoProcessamentoHistoricoParaTeste.ObterHistoricosDosExtratosParaTeste());

            var historicoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterProcessamentoDoItau();
            // The surviving Itaú row's key is read up front. The comparison after the removal can
            // then show the row kept both its key and its data.
            historicoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "usuario.tesouraria").Codigo;

            // Removing statement 423 deletes both BeldeLor rows and leaves only the Itaú row.
            _todosOsExtratoProcessamentoHistorico.Remover(423);

            var historicos = _banco.ObterTodos<ExtratoProcessamentoHistorico>();

            Assert.Single(historicos);
            ValidarExtratoProcessamentoHistorico(historicoEsperado, historicos.First());
        }

        [Fact]
        public void Nao_deve_remover_historicos_ao_remover_extrato_sem_processamento()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoHistorico);
            _banco.Inserir(TabelaExtratoProcessamentoHistorico, DadosDeExtratoProcessamentoHistoricoParaTeste.ObterHistoricosDosExtratosParaTeste());

            var primeiroHistoricoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterPrimeiroProcessamentoDoBeldeLor();
            var reprocessamentoHistoricoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterReprocessamentoDoBeldeLor();
            var historicoOutroProcessamentoEsperado = DadosDeExtratoProcessamentoHistoricoParaTeste.ObterProcessamentoDoItau();

            primeiroHistoricoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "manager").Codigo;
            reprocessamentoHistoricoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "usuario.conciliacao").Codigo;
            historicoOutroProcessamentoEsperado.Codigo = _banco.ObterPor<ExtratoProcessamentoHistorico>(x => x.UsuarioProcesso == "usuario.tesouraria").Codigo;

            // Removing a statement that has no rows must leave all three seeded rows in place,
            // without changes.
            _todosOsExtratoProcessamentoHistorico.Remover(999);

            var historicos = _banco.ObterTodos<ExtratoProcessamentoHistorico>();

            Assert.Equal(3, historicos.Count);

            ValidarExtratoProcessamentoHistorico(primeiroHistoricoEsperado, historicos.First(x => x.UsuarioProcesso == "manager"));
            ValidarExtratoProcessamentoHistorico(reprocessamentoHistoricoEsperado, historicos.First(x => x.UsuarioProcesso == "usuario.conciliacao"));
            ValidarExtratoProcessamentoHistorico(historicoOutroProcessamentoEsperado, historicos.First(x => x.UsuarioProcesso == "usuario.tesouraria"));
        }

        /// <summary>
        /// This is the full comparison: the key first, then the remaining fields. Use it only when
        /// the expected object's Codigo has been taken from the database.
        /// </summary>
        private static void ValidarExtratoProcessamentoHistorico(ExtratoProcessamentoHistorico objetoEsperado,
                                                                 ExtratoProcessamentoHistorico objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);

            ValidarDadosDoExtratoProcessamentoHistorico(objetoEsperado, objetoDoBanco);
        }

        /// <summary>
        /// ExtratoId, JsonRetorno, DataHora and UsuarioProcesso are compared, but the key is not.
        /// DataHora must be exactly equal, so any precision the column loses when the value is
        /// saved and read back would fail this check.
        /// </summary>
        private static void ValidarDadosDoExtratoProcessamentoHistorico(ExtratoProcessamentoHistorico objetoEsperado,
                                                                        ExtratoProcessamentoHistorico objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.ExtratoId, objetoDoBanco.ExtratoId);
            Assert.Equal(objetoEsperado.JsonRetorno, objetoDoBanco.JsonRetorno);
            Assert.Equal(objetoEsperado.DataHora, objetoDoBanco.DataHora);
            Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        }
    }
}
