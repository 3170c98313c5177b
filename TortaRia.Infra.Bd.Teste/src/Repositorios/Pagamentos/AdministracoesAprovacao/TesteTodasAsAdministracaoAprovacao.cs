/*
 * Integration tests for the repository behind Dominio.ITodasAsAdministracaoAprovacao, checked
 * against a real table. Each test empties the table through IBancoDeDadosParaTeste, seeds rows
 * from the data helpers in DadosDeAdministracaoAprovacaoParaTeste, calls one repository method,
 * then reads the table back directly to compare. The repository and the database helper both come
 * from the shared fixture's service provider. Since every test clears the same table first, the
 * tests rely on xUnit running this collection one test at a time.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao
{
    using static MeldeVel.Infra.BancoDeDados.Linq2Db.ExtencoesParaNomesDeObjetosDoBancoDeDados;
    using static TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao.DadosDeAdministracaoAprovacaoParaTeste;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Extensions.DependencyInjection;
    using Xunit;
    using Dominio = MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
    using EstruturaParaTestes;

    /// <summary>
    /// xUnit runs all classes in the same named collection one after another rather than in
    /// parallel, so no test can clear or seed the table while another is using it.
    /// </summary>
    [CollectionAttribute("TestesMigracoesERepositorios")]
    public class TesteTodasAsAdministracaoAprovacao
    {
        /// <summary>
        /// The table name is computed once from PrefixoDeTabela, so every clear, insert and lookup
        /// here targets the same table.
        /// </summary>
        private static readonly string TabelaAdministracaoAprovacao = "AdministracaoAprovacao".PrefixoDeTabela();
        private readonly Dominio.ITodasAsAdministracaoAprovacao _todasAsAdministracaoAprovacao;
        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// xUnit supplies the fixture, and both services are resolved from its Provider once for
        /// each test instance.
        /// </summary>
        public TesteTodasAsAdministracaoAprovacao(TesteFixture fixture)
        {
            _todasAsAdministracaoAprovacao = fixture.Provider.GetRequiredService<Dominio.ITodasAsAdministracaoAprovacao>()
                ?? throw new Exception("Serviço ITodasAsAdministracaoAprovacao não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_todas_as_administracoes_aprovacao()
        {
            // The whole seed set is inserted, so the count returned by ObterTodos must match the
            // number of seed entries exactly, not just be non-empty.
            var administracoesAprovacao = ObterAdministracoesAprovacaoParaTeste();

            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracoesAprovacao, bancoDeDados: null);

            var administracoesAprovacaoDoRepositorio = _todasAsAdministracaoAprovacao.ObterTodos();
            
            Assert.NotEmpty(administracoesAprovacaoDoRepositorio);
            Assert.Equal(administracoesAprovacao.Count, administracoesAprovacaoDoRepositorio.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_administracao_aprovacao_pela_data_atual()
        {
            // Only the first seed entry is inserted, so there is a single row the repository can
            // return.
            var administracaoAprovacao = ObterAdministracoesAprovacaoParaTeste().First();
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracaoAprovacao, bancoDeDados: null);

            var administracaoAprovacaoDoRepositorio = _todasAsAdministracaoAprovacao.ObterPorDataAtual();

            // Only non-null is checked, so this passes whenever the first seed entry is one that
            // ObterPorDataAtual returns.
            Assert.NotNull(administracaoAprovacaoDoRepositorio);
        }

        [Fact]
        public void Deve_ser_possivel_obter_administracao_aprovacao_pelo_codigo()
        {
            var administracaoAprovacao = ObterAdministracoesAprovacaoParaTeste().First();
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracaoAprovacao, bancoDeDados: null);

            // The code is read back from the table instead of from the seed entry, so the test
            // uses whatever value the row holds after insertion.
            var codigo = _banco.ObterTodos<Dominio.AdministracaoAprovacao>().First().Codigo;

            var administracaoAprovacaoDoRepositorio = _todasAsAdministracaoAprovacao.ObterPor(codigo);

            Assert.NotNull(administracaoAprovacaoDoRepositorio);
            Assert.Equal(codigo, administracaoAprovacaoDoRepositorio.Codigo);

            // The seed entry is not a domain object here, so overload resolution picks the
            // dictionary-based validator.
            ValidarAdministracaoAprovacao(administracaoAprovacao, administracaoAprovacaoDoRepositorio);
        }

        [Fact]
        public void Deve_ser_possivel_obter_a_ultima_administracao_aprovacao()
        {
            var administracoesAprovacao = ObterAdministracoesAprovacaoParaTeste();
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracoesAprovacao, bancoDeDados: null);
            // The highest code in the table is what ObterUltima is expected to return.
            var codigo = _banco.ObterTodos<Dominio.AdministracaoAprovacao>().Max(x => x.Codigo);

            var administracaoAprovacao = _todasAsAdministracaoAprovacao.ObterUltima();

            Assert.NotNull(administracaoAprovacao);
            Assert.Equal(codigo, administracaoAprovacao.Codigo);

            // Compares against the second seed entry, so this test expects that entry to hold the
            // highest code; changing the order or count of the seed data changes which row this
            // checks.
            ValidarAdministracaoAprovacao(administracoesAprovacao[1], administracaoAprovacao);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_uma_administracao_aprovacao()
        {
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);

            // Unlike the other tests, this builds the object through ObterAdministracaoAprovacao,
            // so it can be passed to Incluir and then checked with the domain-object validator.
            var administracaoAprovacao = ObterAdministracaoAprovacao(
                quantidadeAssinaturaPrevisao: 1,
                quantidadeAssinaturaOrdem: 1,
                dataVigencia: default,
                descricao: "Administracao Aprovacao Incluida no Teste"
            );

            // Incluir returns the new row's code, which is then used to read the row back
            // directly.
            var codigo = _todasAsAdministracaoAprovacao.Incluir(administracaoAprovacao);

            var administracaoAprovacaoDoBanco = _banco.ObterPor<Dominio.AdministracaoAprovacao>(x => x.Codigo == codigo);
            Assert.True(codigo > 0);
            Assert.NotNull(administracaoAprovacaoDoBanco);
            ValidarAdministracaoAprovacao(administracaoAprovacao, administracaoAprovacaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_uma_administracao_aprovacao()
        {
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            // Starts from an empty table and inserts exactly one row, so the Single call below
            // succeeds; with zero or several rows it would throw.
            var administracaoAprovacao = ObterAdministracaoAprovacaoParaTeste(
                quantidadeAssinaturaPrevisao: 1,
                quantidadeAssinaturaOrdem: 1,
                dataVigencia: default,
                descricao: "Administracao Aprovacao Antes Da Atualizacao"
            );
            _banco.Inserir(TabelaAdministracaoAprovacao, administracaoAprovacao, bancoDeDados: null);
            var administracaoAprovacaoIncluida = _banco.ObterTodos<Dominio.AdministracaoAprovacao>().Single();
            // Only the description is changed, so the validation below shows that Atualizar saved
            // it and left the other fields unchanged.
            administracaoAprovacaoIncluida.Descricao = "Administracao Aprovacao Depois Da Atualizacao";

            _todasAsAdministracaoAprovacao.Atualizar(administracaoAprovacaoIncluida);

            var administracaoAprovacaoDoBanco = _banco.ObterPor<Dominio.AdministracaoAprovacao>(x => x.Codigo == administracaoAprovacaoIncluida.Codigo);
            Assert.NotNull(administracaoAprovacaoDoBanco);
            // The edited in-memory object is the expected value, so any field that Atualizar did
            // not save would make this comparison fail.
            ValidarAdministracaoAprovacao(administracaoAprovacaoIncluida, administracaoAprovacaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_administracao_aprovacao_pelo_codigo()
        {
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);

            var administracaoAprovacao = ObterAdministracaoAprovacaoParaTeste(
                quantidadeAssinaturaPrevisao: 1,
                quantidadeAssinaturaOrdem: 1,
                dataVigencia: default,
                descricao: "Administracao Aprovacao Para Remover"
            );

            _banco.Inserir(TabelaAdministracaoAprovacao, administracaoAprovacao, bancoDeDados: null);
            // Single also confirms that the clear-then-insert left exactly one row before the
            // removal.
            var codigo = _banco.ObterTodos<Dominio.AdministracaoAprovacao>().Single().Codigo;

            _todasAsAdministracaoAprovacao.RemoverPor(codigo);

            var administracaoAprovacaoDoBanco = _banco.ObterPor<Dominio.AdministracaoAprovacao>(x => x.Codigo == codigo);
            // This relies on ObterPor returning null when no row matches the removed code.
            Assert.Null(administracaoAprovacaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_obter_administracao_aprovacao_do_banco()
        {
            // This and the next test exercise the test database helper itself rather than the
            // repository, so a failure here points to the helper, not to the repository.
            var administracoesAprovacao = ObterAdministracoesAprovacaoParaTeste().First();

            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracoesAprovacao, bancoDeDados: null);

            var administracoesAprovacaoDoBanco = _banco.ObterTodos<Dominio.AdministracaoAprovacao>();

            Assert.NotNull(administracoesAprovacaoDoBanco);
            Assert.NotEmpty(administracoesAprovacaoDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_obter_administracao_aprovacao_do_banco_por_id()
        {
            var administracaoAprovacao = ObterAdministracoesAprovacaoParaTeste().First();
            _banco.LimparTabela(TabelaAdministracaoAprovacao, bancoDeDados: null);
            _banco.Inserir(TabelaAdministracaoAprovacao, administracaoAprovacao, bancoDeDados: null);
            // With one seeded row, First and the lookup by code below both target that same row.
            var codigo = _banco.ObterTodos<Dominio.AdministracaoAprovacao>().First().Codigo;

            var administracaoAprovacaoDoBanco = _banco.ObterPor<Dominio.AdministracaoAprovacao>(x => x.Codigo == codigo);

            Assert.NotNull(administracaoAprovacaoDoBanco);
            Assert.Equal(codigo, administracaoAprovacaoDoBanco.Codigo);


            ValidarAdministracaoAprovacao(administracaoAprovacao, administracaoAprovacaoDoBanco);
        }

        /// <summary>
        /// Compares the four fields persisted by the repository; Codigo is compared separately by
        /// the callers, so a new field added to the entity must be added here to be checked.
        /// </summary>
        private static void ValidarAdministracaoAprovacao(Dominio.AdministracaoAprovacao objetoEsperado, Dominio.AdministracaoAprovacao objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.QuantidadeAssinaturaPrevisao, objetoDoBanco.QuantidadeAssinaturaPrevisao);
            Assert.Equal(objetoEsperado.QuantidadeAssinaturaOrdem, objetoDoBanco.QuantidadeAssinaturaOrdem);
            Assert.Equal(expected: objetoEsperado.DataVigencia, actual: objetoDoBanco.DataVigencia);
            Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        }

        /// <summary>
        /// Reads each expected value from the seed dictionary by the entity's property name; a
        /// missing key throws KeyNotFoundException and a value of another type throws
        /// InvalidCastException, so the seed data must use these exact names and types.
        /// </summary>
        private static void ValidarAdministracaoAprovacao(Dictionary<string, object> objetoEsperado, Dominio.AdministracaoAprovacao objetoDoBanco)
        {
            Assert.Equal((int)objetoEsperado[nameof(Dominio.AdministracaoAprovacao.QuantidadeAssinaturaPrevisao)], objetoDoBanco.QuantidadeAssinaturaPrevisao);
            Assert.Equal((int)objetoEsperado[nameof(Dominio.AdministracaoAprovacao.QuantidadeAssinaturaOrdem)], objetoDoBanco.QuantidadeAssinaturaOrdem);
            // DataVigencia is compared exactly, so any precision the column drops on storage will
            // make this fail.
            Assert.Equal(expected: (DateTime)objetoEsperado[nameof(Dominio.AdministracaoAprovacao.DataVigencia)], actual: objetoDoBanco.DataVigencia);
            Assert.Equal((string)objetoEsperado[nameof(Dominio.AdministracaoAprovacao.Descricao)], objetoDoBanco.Descricao);
        }
    }
}
