/*
 * Integration tests for the bank-configuration repository, run against a real table. Each test
 * empties the table through the test database helper and then seeds or writes a row for bank
 * "001". It then reads the row back, either through the repository or directly through the helper,
 * and compares it field by field. The repository and the helper both come from the fixture's
 * service provider, so they work on the same database. Since every test starts by clearing the
 * table, no test relies on rows left by another, but two tests must not run against the table at
 * the same time.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, not in parallel, so the clears and
    /// inserts in this class cannot interleave with those of other classes in this collection.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsConfiguracaoesDeBancos
    {
        private readonly ITodasAsConfiguracaoesDeBancos _todasAsConfiguracaoesDeBancos;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Name of the table that is cleared and seeded by raw inserts; it must be the same table
        /// the repository reads and writes, or the repository will not see the seeded rows.
        /// </summary>
        private const string TabelaConfiguracaoDeBanco = "IV_IB_ConfiguracaoDeBanco";


        public TesteTodasAsConfiguracaoesDeBancos(TesteFixture fixture)
        {
            // xUnit creates a new instance of this class for each test, so these services are
            // resolved again for every test from the same fixture provider.
            _todasAsConfiguracaoesDeBancos = fixture.Provider.GetRequiredService<ITodasAsConfiguracaoesDeBancos>() ?? throw new Exception("Serviço ITodasAsConfiguracaoesDeBancos não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_todas_as_configuracoes_de_bancos()
        {
            // Clearing first leaves exactly the one row seeded below, so NotEmpty proves
            // ObterTodos read that row rather than leftovers.
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            var resultado = _todasAsConfiguracaoesDeBancos.ObterTodos();

            Assert.NotEmpty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_configuracoes_por_uma_lista_de_bancos()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            // Two helpers are involved: ObterConfiguracaoDeBanco gives the domain object used in
            // the assertions, and ObterConfiguracaoDeBancoParaTeste gives the value inserted as a
            // row; the comparison passes only while both give the same field values for bank
            // "001".
            var configuracaoDeBanco = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            var consulta = _todasAsConfiguracaoesDeBancos.ObterTodosPorBancos(["001"]);

            // Single fails on zero results or more than one, so with one seeded row it checks that
            // filtering by the list ["001"] neither drops nor duplicates the row.
            Assert.Single(consulta);
            ValidarConfiguracaoDeBanco(configuracaoDeBanco, consulta.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_configuracao_pelo_codigo_do_banco()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            var configuracaoDeBanco = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            var consulta = _todasAsConfiguracaoesDeBancos.ObterPor("001");

            Assert.NotNull(consulta);
            ValidarConfiguracaoDeBanco(configuracaoDeBanco, consulta);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_uma_configuracao_de_banco()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            var configuracao = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            // Here the repository writes and the helper reads, the reverse of the query tests, so
            // a failure points at Incluir.
            _todasAsConfiguracaoesDeBancos.Incluir(configuracao);

            var configuracaoResultado = _banco.ObterPor<ConfiguracaoDeBanco>(x => x.CodigoDoBanco == configuracao.CodigoDoBanco);

            Assert.NotNull(configuracaoResultado);
            ValidarConfiguracaoDeBanco(configuracao, configuracaoResultado);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_uma_configuracao_de_banco()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);
            var configuracao = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            // The object is changed after the row was seeded, so the read-back matches it only if
            // Atualizar stored the new ValorMinimoDoTed of 999 in that row.
            configuracao.ValorMinimoDoTed = 999;

            _todasAsConfiguracaoesDeBancos.Atualizar(configuracao);

            var configuracaoDoBanco = _banco.ObterPor<ConfiguracaoDeBanco>(x => x.CodigoDoBanco == configuracao.CodigoDoBanco);
            ValidarConfiguracaoDeBanco(configuracao, configuracaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_configuracao_de_banco()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            var configuracao = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            // Remover gets a separately built object, not one read from the table, so the
            // repository must find the row from the values that object carries; the null read
            // afterwards confirms the "001" row is gone.
            _todasAsConfiguracaoesDeBancos.Remover(configuracao);

            var configuracaoDoBanco = _banco.ObterPor<ConfiguracaoDeBanco>(x => x.CodigoDoBanco == configuracao.CodigoDoBanco);

            Assert.Null(configuracaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_obter_configuracao_de_banco_do_banco()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            // This test and the next call only the helper, checking its own typed reads on this
            // table, which the write tests above rely on for their assertions.
            var configuracoes = _banco.ObterTodos<ConfiguracaoDeBanco>();

            Assert.NotNull(configuracoes);
            Assert.NotEmpty(configuracoes);
        }

        [Fact]
        public void Deve_ser_possivel_obter_configuracao_de_banco_do_banco_por_id()
        {
            _banco.LimparTabela(TabelaConfiguracaoDeBanco);
            var configuracao = DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBanco("001");

            _banco.Inserir(TabelaConfiguracaoDeBanco, DadosDeConfiguracaoDeBancoParaTeste.ObterConfiguracaoDeBancoParaTeste("001"));

            var configuracaoObtida = _banco.ObterPor<ConfiguracaoDeBanco>(x => x.CodigoDoBanco == "001");

            Assert.NotNull(configuracaoObtida);
            ValidarConfiguracaoDeBanco(configuracao, configuracaoObtida);
        }

        /// <summary>
        /// Only these five fields are compared; any other property of ConfiguracaoDeBanco can
        /// differ without failing a test.
        /// </summary>
        private static void ValidarConfiguracaoDeBanco(ConfiguracaoDeBanco objetoEsperado, ConfiguracaoDeBanco objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.CodigoDoBanco, objetoDoBanco.CodigoDoBanco);
            Assert.Equal(objetoEsperado.ValorMinimoDoTed, objetoDoBanco.ValorMinimoDoTed);
            Assert.Equal(objetoEsperado.ValorMaximoDoDoc, objetoDoBanco.ValorMaximoDoDoc);
            Assert.Equal(objetoEsperado.FinalidadeDocOuTed, objetoDoBanco.FinalidadeDocOuTed);
            Assert.Equal(objetoEsperado.MultiplasOcorrencias, objetoDoBanco.MultiplasOcorrencias);
        }
    }
}
