/*
 * Integration tests for reading transaction codes from the OTRC table through two services: the
 * transaction-code repository and the generic selection-list service. Each test first empties OTRC
 * and then inserts rows from DadosDeCodigoTransacaoParaTeste. It reads back through a service or
 * through the test database helper and checks codes or counts against the inserted data. Clearing
 * the table first is what makes the count assertions exact.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CodigosTransacao
{
    /// <summary>
    /// Classes in the same xUnit collection do not run in parallel with each other, which matters
    /// because they share database tables such as OTRC.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioCodigosTransacao
    {
        private readonly ITodosOsCodigoTransacaoDoSap _todosOsCodigoTransacao;
        private readonly ITodasListaDeSelecao<CodigoTransacao> _todaListaDeSelecaoCodigoTransacao;
        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// xUnit creates a new instance for every test, so migrations run and services are resolved
        /// again before each test.
        /// </summary>
        public TestesDoRepositorioCodigosTransacao(TesteFixture fixture)
        {
            // The migrations must run before any insert, since OTRC has to exist when the test
            // body writes to it.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            _todosOsCodigoTransacao = fixture.Provider.GetRequiredService<ITodosOsCodigoTransacaoDoSap>()
                ?? throw new Exception("Serviço ITodosOsCodigoTransacaoDoSap não encontrado");

            _todaListaDeSelecaoCodigoTransacao = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<CodigoTransacao>>()
                ?? throw new Exception("Serviço ITodasListaDeSelecao<CodigoTransacao> não encontrado");

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_codigo_transacao_pelo_codigo()
        {
            var codigoDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste().First();

            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigoDeTransacaoParaTeste);

            // The boxed TrnsCode value "1" is turned into the string the repository expects.
            var resultado = _todosOsCodigoTransacao.ObterPor(trnsCode: codigoDeTransacaoParaTeste["TrnsCode"].ToString()!);

            Assert.NotNull(resultado);
            // Assert.Equal compares the boxed "1" from the dictionary with Codigo as objects; this
            // works because both are strings.
            Assert.Equal(codigoDeTransacaoParaTeste["TrnsCode"], resultado.Codigo);
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_codigos_de_transacao()
        {
            var codigosDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste();
            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigosDeTransacaoParaTeste);

            var resultado = _todosOsCodigoTransacao.ObterTodosPor();

            // With three rows inserted into an empty table, the expected count is 3.
            Assert.Equal(codigosDeTransacaoParaTeste.Count, resultado.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_codigo_transacao_do_banco_por_id()
        {
            var codigoDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste().First();
            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigoDeTransacaoParaTeste);

            var codigo = codigoDeTransacaoParaTeste["TrnsCode"].ToString()!;
            // This reads through the test helper's own mapping of CodigoTransacao rather than the
            // repository, so it checks that the entity maps onto OTRC.
            var resultado = _banco.ObterPor<CodigoTransacao>(x => x.Codigo == codigo);

            Assert.NotNull(resultado);
            Assert.Equal(codigo, resultado.Codigo);
        }

        [Fact]
        public void Deve_ser_possivel_obter_codigos_de_transacao_do_banco()
        {
            // Only the first row is inserted, so a single row is enough to satisfy NotEmpty.
            var codigosDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste().First();
            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigosDeTransacaoParaTeste);

            var resultado = _banco.ObterTodos<CodigoTransacao>();

            Assert.NotNull(resultado);
            Assert.NotEmpty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_lista_de_selecao_de_codigo_transacao_sem_filtro()
        {
            var codigosDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste();
            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigosDeTransacaoParaTeste);

            // With no filter, every inserted row is expected back, so 3 rows.
            var resultado = _todaListaDeSelecaoCodigoTransacao.ObterPor();

            Assert.Equal(codigosDeTransacaoParaTeste.Count, resultado.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_lista_de_selecao_de_codigo_transacao_filtrando_pela_descricao()
        {
            var codigosDeTransacaoParaTeste = DadosDeCodigoTransacaoParaTeste.ObterCodigosDeTransacaoParaTeste();

            var codigoTransacaoParaFiltrar = codigosDeTransacaoParaTeste.First();
            _banco.LimparTabela("OTRC");
            _banco.Inserir("OTRC", codigosDeTransacaoParaTeste);

            // The first row's description is used as the filter value for the "Descricao" field.
            var resultado = _todaListaDeSelecaoCodigoTransacao.ObterPor("Descricao", codigoTransacaoParaFiltrar["TrnsCodDsc"].ToString()!);

            Assert.NotEmpty(resultado);
            // Every returned item must have TrnsCode "1". This holds only while the other two rows
            // have descriptions that do not match the first row's.
            Assert.All(resultado, item => Assert.Equal(codigoTransacaoParaFiltrar["TrnsCode"], item.Codigo));
        }
    }
}
