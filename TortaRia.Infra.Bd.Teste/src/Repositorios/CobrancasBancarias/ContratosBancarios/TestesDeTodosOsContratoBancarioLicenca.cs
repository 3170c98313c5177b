/*
 * Integration tests for the repository of bank contract licences, run against the add-on database
 * that the shared xUnit fixture resolves. Most tests call Preparar first, which empties the
 * licence table and reseeds it, so each test starts from the same rows no matter what ran before
 * it. The tests then act through the repository and read the result back through the test database
 * helper, which checks the stored rows without going through the repository's own reads. The one
 * exception builds the repository by hand, with a mocked file store.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios
{
    /// <summary>
    /// Sharing this collection stops xUnit from running these tests in parallel with other classes
    /// that use the same tables and fixture.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsContratoBancarioLicenca
    {
        /// <summary>
        /// Raw table name used by the seed and cleanup helpers; typed reads go through the entity
        /// mapping instead.
        /// </summary>
        private const string Tabela = "IV_IB_ContractBankLicense";

        private readonly ITodosOsContratoBancarioLicenca _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Name of the add-on database, passed on every helper call so that seeding, cleanup and
        /// reads all hit the same database as the repository.
        /// </summary>
        private readonly string _bancoDoAddon;
        /// <summary>
        /// Kept only so the file-name test can resolve the real dependencies when it builds its own
        /// repository.
        /// </summary>
        private readonly TesteFixture _fixture;

        public TestesDeTodosOsContratoBancarioLicenca(TesteFixture fixture)
        {
            _fixture = fixture;
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioLicenca>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_licenca_pelo_nome_do_arquivo()
        {
            // The mocked file store answers only for "licenca.json", so the name passed to
            // ObterLicenca must match or the setup does not apply.
            var mockArquivos = new Mock<ITodosOsDeArquivosCobranca>();
            mockArquivos
                .Setup(x => x.LerArquivo("licenca.json"))
                .Returns(new ArquivoCobranca
                {
                    Nome = "licenca.json",
                    Conteudo = new byte[] { 1, 2 }
                });

            // Built by hand rather than taken from the container, so that the mock replaces the
            // real file store while the transaction, database and mapping services stay real.
            ITodosOsContratoBancarioLicenca repositorio = new TodosOsContratoBancarioLicenca(
                _fixture.Provider.GetRequiredService<IControleDeTransacao>(),
                _fixture.Provider.GetRequiredService<IBancoDeDadosAddon>(),
                mockArquivos.Object,
                _fixture.Provider.GetRequiredService<MapeamentoCache>());

            ContratoBancarioLicenca resultado = repositorio.ObterLicenca("licenca.json");

            Assert.Equal("licenca.json", resultado.NomeDoArquivo);
            // The bytes { 1, 2 } can only come from the mock, so this shows the repository fills
            // ArquivoCobranca from the file store.
            Assert.Equal(new byte[] { 1, 2 }, resultado.ArquivoCobranca.Conteudo);
        }

        [Fact]
        public void Deve_obter_licenca_pelo_arquivo()
        {
            Preparar();

            // ArquivoId 101 is expected to be in the seed rows; the asserts below pin every mapped
            // column, so a wrong column mapping fails here.
            ContratoBancarioLicenca resultado = _repositorio.ObterLicenca(101);

            Assert.True(resultado.Codigo > 0);
            Assert.Equal(101, resultado.ArquivoId);
            Assert.Equal(1, resultado.ModalidadeId);
            Assert.Equal(10, resultado.ContratoId);
            Assert.Equal("Informação A", resultado.OutrasInformacoes);
            Assert.Equal("1234", resultado.Agencia);
            Assert.Equal("001", resultado.BancoCodigo);
            Assert.Equal("17", resultado.CarteiraCodigo);
            Assert.True(resultado.OrigemBanco);
            Assert.Equal("CNAB240", resultado.LayoutRemessa);
            Assert.Equal("Carteira A", resultado.CarteiraNome);
            Assert.Equal("Empresa A", resultado.SacadorAvalista);
            Assert.True(resultado.GerarRegistroNotaFiscalNaRemessa);
            Assert.Equal("12345678000199", resultado.CnpjCpfSacador);
        }

        [Fact]
        public void Deve_obter_licencas_pelo_contrato()
        {
            Preparar();

            List<ContratoBancarioLicenca> resultado = _repositorio.ObterPor(10);

            // Expects contract 10 to have exactly two licence rows in the seed data.
            Assert.Equal(2, resultado.Count);
        }

        [Fact]
        public void Deve_incluir_licencas()
        {
            // Only clears the table, so the ArquivoId 109 read below can find nothing but the row
            // inserted here.
            Limpar();

            _repositorio.Incluir(new List<ContratoBancarioLicenca>
            {
                new()
                {
                    ArquivoId = 109,
                    ContratoId = 30,
                    ModalidadeId = 1,
                    BancoCodigo = "237",
                    CarteiraCodigo = "09"
                }
            });

            ContratoBancarioLicenca resultado = _banco.ObterPor<ContratoBancarioLicenca>(x => x.ArquivoId == 109, _bancoDoAddon);
            Assert.Equal("237", resultado.BancoCodigo);
        }

        [Fact]
        public void Deve_atualizar_licencas()
        {
            Preparar();
            var licenca = _banco.ObterPor<ContratoBancarioLicenca>(x => x.ArquivoId == 103, _bancoDoAddon);
            licenca.CarteiraNome = "Atualizada";

            // The entity is read from the database first, so it carries its real key and the
            // update targets that existing row.
            _repositorio.Atualizar(new List<ContratoBancarioLicenca> { licenca });

            var resultado = _banco.ObterPor<ContratoBancarioLicenca>(x => x.ArquivoId == 103, _bancoDoAddon);
            Assert.Equal("Atualizada", resultado.CarteiraNome);
        }

        [Fact]
        public void Deve_remover_licencas()
        {
            Preparar();
            var licenca = _banco.ObterPor<ContratoBancarioLicenca>(x => x.ArquivoId == 103, _bancoDoAddon);

            _repositorio.Remover(new List<ContratoBancarioLicenca> { licenca });

            Assert.Null(_banco.ObterPor<ContratoBancarioLicenca>(x => x.ArquivoId == 103, _bancoDoAddon));
        }

        [Fact]
        public void Deve_remover_licencas_pelo_contrato()
        {
            Preparar();

            _repositorio.Remover(10);
            Assert.Empty(_repositorio.ObterPor(10));
            // Contract 20 keeping its single row shows the delete is filtered by contract and does
            // not clear the table.
            Assert.Single(_repositorio.ObterPor(20));
        }

        /// <summary>
        /// Clears the table before seeding, so seed inserts never pile up on rows left by an
        /// earlier test.
        /// </summary>
        private void Preparar()
        {
            Limpar();
            foreach (Dictionary<string, object> valores in DadosDeContratoBancarioParaTeste.ObterLicencas())
                _banco.Inserir(Tabela, valores, _bancoDoAddon);
        }

        private void Limpar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
        }
    }
}
