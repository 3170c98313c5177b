/*
 * Unit tests for the repository that writes invoices to SAP Business One through mocked SAPbobsCOM
 * objects. Inclusion tests check that the document is added once on success, and that the
 * generated XML and main usage carry the invoice data. They also check that Add is retried only
 * for the two "bloqueio" codes, up to a limit, and that other failures raise an exception built
 * from the company's last error. Cancellation tests check that the original is loaded by key and a
 * cancellation document is added. Every test verifies that the transaction control is completed
 * only on success.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NotasFiscal
{
    [Collection("TestesMigracoesERepositorios")]
    public partial class TestesTodasAsNotasFiscalXmlDoSap
    {
        /// <summary>
        /// These two return codes are the ones the tests expect the repository to retry; any other
        /// nonzero code must fail at once.
        /// </summary>
        private const int ErroDeBloqueio1 = -2038;
        private const int ErroDeBloqueio2 = -2035;
        private const int ErroSemBloqueio = -50;
        /// <summary>
        /// Number of retries after the first attempt, so a persistent lock error yields
        /// TotalDeTentativas + 1 calls to Add.
        /// </summary>
        private const int TotalDeTentativas = 3;
        /// <summary>
        /// Error code and description the mocked company reports, so tests can check that both
        /// reach the exception message.
        /// </summary>
        private const int CodigoDoUltimoErro = 999;
        private const string DescricaoDoUltimoErro = "Falha simulada ao incluir nota fiscal";
        /// <summary>
        /// Nonzero code returned by the cancellation document's Add to simulate a failed
        /// cancellation.
        /// </summary>
        private const int ErroAoCancelar = -5002;
        private const string DescricaoDoUltimoErroNoCancelamento = "Falha simulada ao cancelar nota fiscal";

        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;

        /// <summary>
        /// xUnit builds a new instance per test, so this constructor runs before every test.
        /// </summary>
        public TestesTodasAsNotasFiscalXmlDoSap(EstruturaParaTestes.TesteFixture fixture)
        {
            // Runs all migrations first so the database schema exists before any repository is
            // exercised.
            fixture.Provider.GetRequiredService<EstruturaParaTestes.IFabricaDeMigracoes>().RodarTodasMigracoes();
            _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
            _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
        }

        [Fact]
        public void Deve_incluir_a_nota_fiscal_no_sap_e_concluir_a_transacao()
        {
            // The inclusion tuple is ordered repository, document mock, company mock, transaction
            // control, list of XML strings read.
            var (repositorio, documentoAdd, _, controle, _) = CriarRepositorioParaIncluir();

            // Add returning 0 is treated as success.
            documentoAdd.Setup(x => x.Add()).Returns(0);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir();

            var codigo = repositorio.Incluir(notaFiscal);

            // The key 4321 must both be returned and written back to the invoice's DocumentoId.
            Assert.Equal(4321, codigo);
            Assert.Equal(4321, notaFiscal.DocumentoId);
            documentoAdd.Verify(x => x.Add(), Times.Once);
            // Completing the control is what commits the transaction, so it must happen after a
            // successful Add.
            controle.Verify(x => x.Complete());
        }

        [Fact]
        public void Deve_definir_a_utilizacao_principal_a_partir_da_primeira_linha()
        {
            var (repositorio, documentoAdd, _, _, _) = CriarRepositorioParaIncluir();

            documentoAdd.Setup(x => x.Add()).Returns(0);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            repositorio.Incluir(notaFiscal);

            // MainUsage is copied from the first invoice line, here expected as 301.
            Assert.Equal(
                301,
                ((ITaxExtension)documentoAdd.Object.TaxExtension).MainUsage);
        }

        [Fact]
        public void Deve_definir_a_utilizacao_principal_como_zero_quando_nao_houver_linha()
        {
            var (repositorio, documentoAdd, _, _, _) = CriarRepositorioParaIncluir();

            documentoAdd.Setup(x => x.Add()).Returns(0);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);

            repositorio.Incluir(notaFiscal);

            // With no lines there is nothing to copy, so MainUsage must stay 0.
            Assert.Equal(0, ((ITaxExtension)documentoAdd.Object.TaxExtension).MainUsage);
        }

        [Fact]
        public void Deve_montar_e_ler_o_xml_com_os_dados_da_nota_fiscal()
        {
            var (repositorio, documentoAdd, _, _, xmlsLidos) = CriarRepositorioParaIncluir();

            documentoAdd.Setup(x => x.Add()).Returns(0);
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            repositorio.Incluir(notaFiscal);

            // One successful attempt means the XML is built and read exactly once.
            Assert.Single(xmlsLidos);
            var xml = xmlsLidos.First();
            Assert.Contains("C000001", xml);
            Assert.Contains("Cliente Teste LTDA", xml);
        }

        [Fact]
        public void Deve_propagar_excecao_quando_o_erro_nao_for_de_bloqueio()
        {
            var (repositorio, documentoAdd, companyMock, controle, _) = CriarRepositorioParaIncluir();

            documentoAdd.Setup(x => x.Add()).Returns(ErroSemBloqueio);
            companyMock.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoUltimoErro);
            companyMock.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoUltimoErro);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir();

            // Assert.Throws requires the exact Exception type, so a derived exception type would
            // fail this test.
            var excecao = Assert.Throws<Exception>(() => repositorio.Incluir(notaFiscal));

            Assert.Contains(CodigoDoUltimoErro.ToString(), excecao.Message);
            Assert.Contains(DescricaoDoUltimoErro, excecao.Message);
            // A non-lock code must not trigger a retry, so Add runs once.
            documentoAdd.Verify(x => x.Add(), Times.Once);
            controle.Verify(x => x.Complete(), Times.Never);
        }

        [Fact]
        public void Deve_tentar_novamente_e_incluir_com_sucesso_quando_o_erro_for_de_bloqueio()
        {
            var (repositorio, documentoAdd, _, controle, xmlsLidos) = CriarRepositorioParaIncluir();

            // First call fails with a lock code, second succeeds, so the retry path is exercised
            // once.
            documentoAdd.SetupSequence(x => x.Add())
                .Returns(ErroDeBloqueio1)
                .Returns(0);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir();

            var codigo = repositorio.Incluir(notaFiscal);

            Assert.Equal(4321, codigo);
            documentoAdd.Verify(x => x.Add(), Times.Exactly(2));
            // Two reads show the XML is rebuilt and read again on each attempt, not reused.
            Assert.Equal(2, xmlsLidos.Count);
            controle.Verify(x => x.Complete());
        }

        [Fact]
        public void Deve_propagar_excecao_quando_esgotar_as_tentativas_com_erro_de_bloqueio()
        {
            var (repositorio, documentoAdd, companyMock, controle, _) = CriarRepositorioParaIncluir();

            // Every call returns a lock code, so the retries run out: one attempt plus 3 retries
            // gives 4 Add calls.
            documentoAdd.Setup(x => x.Add()).Returns(ErroDeBloqueio2);
            companyMock.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoUltimoErro);
            companyMock.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoUltimoErro);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir();

            var excecao = Assert.Throws<Exception>(() => repositorio.Incluir(notaFiscal));

            Assert.Contains(CodigoDoUltimoErro.ToString(), excecao.Message);
            // The exception comes only after the last retry, so Add must have run exactly
            // TotalDeTentativas + 1 times.
            documentoAdd.Verify(x => x.Add(), Times.Exactly(TotalDeTentativas + 1));
            controle.Verify(x => x.Complete(), Times.Never);
        }

        [Fact]
        public void Deve_propagar_excecao_quando_o_erro_deixar_de_ser_de_bloqueio_durante_as_tentativas()
        {
            var (repositorio, documentoAdd, companyMock, controle, _) = CriarRepositorioParaIncluir();

            // A lock error followed by a non-lock error must stop retrying at the second call
            // instead of using up the retry count.
            documentoAdd.SetupSequence(x => x.Add())
                .Returns(ErroDeBloqueio1)
                .Returns(ErroSemBloqueio);
            companyMock.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoUltimoErro);
            companyMock.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoUltimoErro);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir();

            var excecao = Assert.Throws<Exception>(() => repositorio.Incluir(notaFiscal));

            Assert.Contains(CodigoDoUltimoErro.ToString(), excecao.Message);
            documentoAdd.Verify(x => x.Add(), Times.Exactly(2));
            controle.Verify(x => x.Complete(), Times.Never);
        }

        [Fact]
        public void Deve_cancelar_a_nota_fiscal_no_sap_e_concluir_a_transacao()
        {
            // The cancellation tuple is ordered repository, original document mock, cancellation
            // document mock, company mock, control, which differs from the inclusion tuple.
            var (repositorio, documentoAdd, documentoCancelamento, _, controle) = CriarRepositorioParaCancelar();

            documentoCancelamento.Setup(x => x.Add()).Returns(0);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaCancelar();

            repositorio.Cancelar(notaFiscal);

            // The original invoice must be loaded by its key 8765 before a cancellation document
            // can be created from it.
            documentoAdd.Verify(x => x.GetByKey(8765));
            documentoCancelamento.Verify(x => x.Add(), Times.Once);
            controle.Verify(x => x.Complete());
        }

        [Fact]
        public void Deve_propagar_excecao_quando_nao_for_possivel_criar_o_documento_de_cancelamento()
        {
            var (repositorio, documentoAdd, _, companyMock, controle) = CriarRepositorioParaCancelar();

            // A null cancellation document stops the operation, and the message comes from the
            // company's last error rather than a document return code.
            documentoAdd.Setup(x => x.CreateCancellationDocument()).Returns((Documents?)null);
            companyMock.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoUltimoErro);
            companyMock.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoUltimoErroNoCancelamento);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaCancelar();

            var excecao = Assert.Throws<Exception>(() => repositorio.Cancelar(notaFiscal));

            Assert.Contains(CodigoDoUltimoErro.ToString(), excecao.Message);
            Assert.Contains(DescricaoDoUltimoErroNoCancelamento, excecao.Message);
            controle.Verify(x => x.Complete(), Times.Never);
        }

        [Fact]
        public void Deve_propagar_excecao_quando_o_cancelamento_falhar_no_sap()
        {
            var (repositorio, _, documentoCancelamento, companyMock, controle) = CriarRepositorioParaCancelar();

            // A nonzero return from the cancellation document's Add must raise an exception and
            // leave the transaction uncompleted.
            documentoCancelamento.Setup(x => x.Add()).Returns(ErroAoCancelar);
            companyMock.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoUltimoErro);
            companyMock.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoUltimoErroNoCancelamento);

            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaCancelar();

            var excecao = Assert.Throws<Exception>(() => repositorio.Cancelar(notaFiscal));

            Assert.Contains(CodigoDoUltimoErro.ToString(), excecao.Message);
            Assert.Contains(DescricaoDoUltimoErroNoCancelamento, excecao.Message);
            controle.Verify(x => x.Complete(), Times.Never);
        }
    }
}
