/*
 * Tests the remessa-arquivo repository against a real table in the addon database, and every test
 * empties that table first. The repository and a test database helper both come from the fixture's
 * service provider. Each test writes through one of them and checks the result through the other.
 * Preparar seeds the first fixture row, and the removal-by-remessa test also adds the last fixture
 * row.
 */
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques
{
    /// <summary>
    /// Sharing this xUnit collection name keeps these tests from running in parallel with the other
    /// classes in it, which also clear and refill shared tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioCustodiaDeChequeRemessaArquivo
    {
        private const string Tabela = "IV_IB_CustodiaDeChequeRemessaArquivo";
        private const int RemessaIdParaTeste = 71;
        private const int OutraRemessaIdParaTeste = 72;
        private readonly ITodasAsCustodiaDeChequeRemessaArquivo _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDoRepositorioCustodiaDeChequeRemessaArquivo(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRemessaArquivo>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Database name passed to every helper call, so seeding, reading and clearing all hit
            // the addon database the repository uses.
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_incluir_arquivo_da_remessa()
        {
            Limpar();
            var arquivo = DadosDeCustodiaDeChequeParaTeste.ObterRemessaArquivo(RemessaIdParaTeste, 81);
            _repositorio.Incluir(arquivo);

            // Read back by remessa id through the helper; a Codigo above zero shows the row got a
            // generated key on insert.
            var gravado = _banco.ObterPor<CustodiaDeChequeRemessaArquivo>(x => x.RemessaId == arquivo.RemessaId, _bancoDoAddon);
            Assert.True(gravado.Codigo > 0);
            Assert.Equal(arquivo.RemessaId, gravado.RemessaId);
            Assert.Equal(arquivo.ArquivoId, gravado.ArquivoId);
        }

        [Fact]
        public void Deve_obter_arquivo_pela_remessa()
        {
            Preparar();

            var lista = _repositorio.ObterPor(RemessaIdParaTeste);
            var arquivo = Assert.Single(lista);
            Assert.Equal(RemessaIdParaTeste, arquivo.RemessaId);
            // 81 only matches if the first fixture row seeded by Preparar has ArquivoId 81, the
            // same value the inclusion test uses.
            Assert.Equal(81, arquivo.ArquivoId);
        }

        [Fact]
        public void Deve_remover_arquivo_informado()
        {
            Preparar();
            var arquivo = _banco.ObterPor<CustodiaDeChequeRemessaArquivo>(x => x.RemessaId == RemessaIdParaTeste, _bancoDoAddon);

            _repositorio.Remover(arquivo);

            // The helper's ObterPor yields null when no row matches, which is what this assertion
            // relies on.
            Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessaArquivo>(x => x.RemessaId == RemessaIdParaTeste, _bancoDoAddon));
        }

        [Fact]
        public void Deve_remover_arquivos_pela_remessa()
        {
            Preparar();
            // Adds a row for the other remessa id, so the test can show that deletion by remessa
            // leaves it alone.
            _banco.Inserir(Tabela, DadosDeCustodiaDeChequeParaTeste.ObterArquivosDeRemessa().Last(), _bancoDoAddon);

            _repositorio.Remover(RemessaIdParaTeste);

            Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessaArquivo>(x => x.RemessaId == RemessaIdParaTeste, _bancoDoAddon));
            // Proves Remover(int) deletes only rows of the given remessa, not the whole table.
            Assert.NotNull(_banco.ObterPor<CustodiaDeChequeRemessaArquivo>(x => x.RemessaId == OutraRemessaIdParaTeste, _bancoDoAddon));
        }

        private void Preparar()
        {
            Limpar();
            _banco.Inserir(Tabela, DadosDeCustodiaDeChequeParaTeste.ObterArquivosDeRemessa().First(), _bancoDoAddon);
        }

        private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
