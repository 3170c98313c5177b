/*
 * Integration tests for the renegotiation report layout repository, run against the addon database
 * taken from the shared fixture. Each test first empties the layout table, seeds rows through the
 * test database helper where needed, calls one repository method, and then reads the table back
 * through the helper instead of the repository. The tests share one table, so each depends on
 * PrepararTabela running first and on the collection attribute, which keeps them from running in
 * parallel.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioRenegociacaoLayoutRelatorio
    {
        private const string Tabela = "IV_IB_RenegociacaoLayoutRelatorio";
        private readonly ITodasAsRenegociacaoLayoutRelatorio _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDoRepositorioRenegociacaoLayoutRelatorio(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacaoLayoutRelatorio>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Every helper call below passes this name, so the seeding and the checks go to the
            // addon database.
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_todos_os_layouts()
        {
            PrepararTabela();
            _banco.Inserir(Tabela, DadosDeRenegociacaoLayoutRelatorioParaTeste.ObterLayoutsParaTeste(), _bancoDoAddon);

            var layouts = _repositorio.ObterTodas();
            // Passes only while ObterLayoutsParaTeste yields exactly one layout.
            Assert.Single(layouts);
            Assert.Equal("Layout inicial", layouts.First().Descricao);
        }

        [Fact]
        public void Deve_incluir_layout()
        {
            PrepararTabela();
            var layout = new RenegociacaoLayoutRelatorio
            {
                Descricao = "Novo layout",
                Relatorio = new byte[] {4, 5, 6}
            };

            // The returned code must be positive, and it is then used to find the stored row and
            // check its description.
            var codigo = _repositorio.Incluir(layout);

            Assert.True(codigo > 0);

            var incluido = _banco.ObterPor<RenegociacaoLayoutRelatorio>(
                x => x.Codigo == codigo,
                _bancoDoAddon);

            Assert.Equal("Novo layout", incluido.Descricao);
        }

        [Fact]
        public void Deve_obter_layout()
        {
            PrepararTabela();
            _banco.Inserir(
                Tabela,
                DadosDeRenegociacaoLayoutRelatorioParaTeste.ObterLayoutsParaTeste().First(),
                _bancoDoAddon);

            // The code is read back from the table, not from the seed data. ObterCodigoDoLayout
            // needs exactly one row, which PrepararTabela and the single insert provide.
            var codigo = ObterCodigoDoLayout();

            var layout = _repositorio.ObterPor(codigo);

            Assert.Equal("Layout inicial", layout.Descricao);
            Assert.Equal(new byte[] {1, 2, 3}, layout.Relatorio);
        }

        [Fact]
        public void Deve_atualizar_layout()
        {
            PrepararTabela();
            _banco.Inserir(
                Tabela,
                DadosDeRenegociacaoLayoutRelatorioParaTeste.ObterLayoutsParaTeste().First(),
                _bancoDoAddon);

            var codigo = ObterCodigoDoLayout();
            // The layout is loaded through the helper so that Atualizar receives an entity that
            // carries the stored code.
            var layout = _banco.ObterPor<RenegociacaoLayoutRelatorio>(
                x => x.Codigo == codigo,
                _bancoDoAddon);

            layout.Descricao = "Layout atualizado";

            _repositorio.Atualizar(layout);

            var atualizado = _banco.ObterPor<RenegociacaoLayoutRelatorio>(
                x => x.Codigo == codigo,
                _bancoDoAddon);

            Assert.Equal("Layout atualizado", atualizado.Descricao);
        }

        [Fact]
        public void Deve_remover_layout()
        {
            PrepararTabela();
            _banco.Inserir(
                Tabela,
                DadosDeRenegociacaoLayoutRelatorioParaTeste.ObterLayoutsParaTeste().First(),
                _bancoDoAddon);

            var codigo = ObterCodigoDoLayout();
            var layout = _banco.ObterPor<RenegociacaoLayoutRelatorio>(
                x => x.Codigo == codigo,
                _bancoDoAddon);

            _repositorio.RemoverPor(layout);

            var removido = _banco.ObterPor<RenegociacaoLayoutRelatorio>(
                x => x.Codigo == codigo,
                _bancoDoAddon);

            // The helper's ObterPor is expected to return null once no row matches the code.
            Assert.Null(removido);
        }

        private void PrepararTabela()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
        }

        /// <summary>
        /// Single throws when the table holds zero rows or several, so callers must clear the table
        /// and insert exactly one layout first.
        /// </summary>
        private int ObterCodigoDoLayout()
        {
            return _banco
                .ObterTodos<RenegociacaoLayoutRelatorio>(_bancoDoAddon)
                .Single()
                .Codigo;
        }
    }
}
