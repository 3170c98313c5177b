/*
 * Integration tests for the repository that reads bank-field-to-occurrence-field mappings, run
 * against a real database whose services come from the fixture's provider. Each test clears the
 * mapping table in the addon database and reinserts rows from the shared test data before
 * querying, so results don't depend on rows left by earlier tests. The plain lookup must return
 * the two "001" rows as stored, with database ids, and an unknown bank code must yield an empty
 * list. The grouped lookup must return the same two bank fields but with different occurrence
 * field names than the inserted ones.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using static TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BancoCamposDaOcorrencia.DadosDeBancoCampoDaOcorrenciaParaTeste;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BancoCamposDaOcorrencia
{
    /// <summary>
    /// Tests in one xUnit collection don't run in parallel with each other, which matters here
    /// because every test wipes and refills the same table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioBancoCampoDaOcorrencia
    {
        private const string Tabela = "IV_IB_BankFieldOccr";
        private const string BancoCodigoComCampos = "001";
        private const string BancoCodigoSemCampos = "999";
        private const string CampoDoBancoValor = "VALOR";
        private const string CampoDoBancoTaxa = "TAXA";
        private const string CampoDaOcorrenciaValueRelease = "ValueRelease";
        private const string CampoDaOcorrenciaValueTax = "ValueTax";
        /// <summary>
        /// Neither renamed value appears in the test data, so these names have to come from
        /// ObterAgrupadoComNovosCampos itself and not from the inserted rows.
        /// </summary>
        private const string CampoDaOcorrenciaRenomeadoParaValor = "ValorDeLancamento";
        private const string CampoDaOcorrenciaRenomeadoParaTaxa = "TaxaBancaria";
        /// <summary>
        /// Two because the test data holds exactly two rows with bank code "001"; adding a "001"
        /// row there changes this expectation.
        /// </summary>
        private const int quantidadeDeCamposDoBancoComCampos = 2;
        private readonly ITodosOsBancoCampoDaOcorrencia _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDoRepositorioBancoCampoDaOcorrencia(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsBancoCampoDaOcorrencia>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // The mapping table lives in the addon database, whose name this service supplies for
            // every clear and insert below.
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_campos_da_ocorrencia_por_banco()
        {
            Preparar();

            var campos = _repositorio.ObterTodosPor(BancoCodigoComCampos);

            Assert.Equal(quantidadeDeCamposDoBancoComCampos, campos.Count);
            // Single checks both presence and uniqueness, and rows are picked by bank field
            // because the result's order is not asserted.
            Assert.Single(campos, x => x.CampoDoBanco == CampoDoBancoValor);
            Assert.Single(campos, x => x.CampoDoBanco == CampoDoBancoTaxa);
            ValidarCamposDoCampoDaOcorrencia(campos.First(x => x.CampoDoBanco == CampoDoBancoValor), BancoCodigoComCampos, CampoDoBancoValor, CampoDaOcorrenciaValueRelease);
            ValidarCamposDoCampoDaOcorrencia(campos.First(x => x.CampoDoBanco == CampoDoBancoTaxa), BancoCodigoComCampos, CampoDoBancoTaxa, CampoDaOcorrenciaValueTax);
        }

        [Fact]
        public void Deve_retornar_vazio_para_banco_sem_campos()
        {
            Preparar();

            var campos = _repositorio.ObterTodosPor(BancoCodigoSemCampos);

            Assert.Empty(campos);
        }

        [Fact]
        public void Deve_obter_campos_agrupados_com_novos_campos()
        {
            // Only the "001" rows are inserted here, so the "341" row is absent from the table
            // during the grouped query.
            _banco.LimparTabela(Tabela, _bancoDoAddon);
            var campos = ObterCamposParaTeste().Where(campo => (string)campo["BankCode"] == BancoCodigoComCampos).ToList();
            _banco.Inserir(Tabela, campos, _bancoDoAddon);

            var camposDoBanco = _repositorio.ObterAgrupadoComNovosCampos(BancoCodigoComCampos);

            // The inserted rows hold ValueRelease and ValueTax, yet VALOR is expected as
            // ValorDeLancamento and TAXA as TaxaBancaria.
            Assert.Equal(quantidadeDeCamposDoBancoComCampos, camposDoBanco.Count);
            Assert.Single(camposDoBanco, x => x.CampoDoBanco == CampoDoBancoValor);
            Assert.Single(camposDoBanco, x => x.CampoDoBanco == CampoDoBancoTaxa);
            ValidarCampoAgrupadoComNovosCampos(
                camposDoBanco.First(x => x.CampoDoBanco == CampoDoBancoValor),
                BancoCodigoComCampos,
                CampoDoBancoValor,
                CampoDaOcorrenciaRenomeadoParaValor);
            ValidarCampoAgrupadoComNovosCampos(
                camposDoBanco.First(x => x.CampoDoBanco == CampoDoBancoTaxa),
                BancoCodigoComCampos,
                CampoDoBancoTaxa,
                CampoDaOcorrenciaRenomeadoParaTaxa);
        }

        /// <summary>
        /// Clearing before inserting keeps rows from other tests out, so the count of 2 for "001"
        /// holds.
        /// </summary>
        private void Preparar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
            _banco.Inserir(Tabela, ObterCamposParaTeste(), _bancoDoAddon);
        }

        private static void ValidarCamposDoCampoDaOcorrencia(
            BancoCampoDaOcorrencia campo,
            string bancoCodigo,
            string campoDoBanco,
            string campoDaOcorrencia)
        {
            // The test data carries no Id key, so a positive Id shows the database assigned it and
            // the repository mapped it back.
            Assert.True(campo.Id > 0);
            Assert.Equal(bancoCodigo, campo.BancoCodigo);
            Assert.Equal(campoDoBanco, campo.CampoDoBanco);
            Assert.Equal(campoDaOcorrencia, campo.CampoDaOcorrencia);
        }

        /// <summary>
        /// Unlike ValidarCamposDoCampoDaOcorrencia, no Id is checked, so grouped entries are not
        /// required to carry a database id.
        /// </summary>
        private static void ValidarCampoAgrupadoComNovosCampos(
            BancoCampoDaOcorrencia campo,
            string bancoCodigo,
            string campoDoBanco,
            string campoDaOcorrenciaRenomeado)
        {
            Assert.Equal(bancoCodigo, campo.BancoCodigo);
            Assert.Equal(campoDoBanco, campo.CampoDoBanco);
            Assert.Equal(campoDaOcorrenciaRenomeado, campo.CampoDaOcorrencia);
        }
    }
}
