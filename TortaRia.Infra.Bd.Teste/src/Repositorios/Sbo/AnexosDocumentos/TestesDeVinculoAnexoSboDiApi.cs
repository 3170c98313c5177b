/*
 * Unit tests, using xUnit and Moq, for a repository that links attachments to SAP Business One DI
 * API records: journal entries (Lcm), payments (ContaAPagar) and notas. Each test builds the
 * repository through ObterRepositorioComMocks or ObterRepositorioComMocksParaNota. These return a
 * tuple of the repository, a bundle of mocked DI API objects and a transaction-control mock. The
 * test then programs those mocks with GetByKey results, recordset rows, attachment line counts and
 * file names, calls one Vincular method, and checks which Add, Update, SetCurrentLine and RollBack
 * calls happened. The constants feed both the setups and the verifications, so changing one value
 * changes both sides of a test.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public partial class TestesDeVinculoAnexoSboDiApi
{
    /// <summary>
    /// Document keys handed to the repository through the IdDoDocumento helpers and matched by the
    /// GetByKey setups; a test only reaches its branch when both sides use the same constant.
    /// </summary>
    private const int TransacaoIdDeTeste = 4001;
    private const int ContaPagarIdDeTeste = 5001;
    private const int DocumentoIdDeTeste = 6001;
    private const int AnexoIdExistente = 601;
    /// <summary>
    /// Zero is both the AttachmentEntry of a nota with no attachment and the key for which
    /// Anexos.GetByKey is set to return false, which sends VincularAnexoNota down the path that
    /// adds a new attachment.
    /// </summary>
    private const int AnexoIdInexistente = 0;
    private const int NovoAnexoIdCriado = 888;
    /// <summary>
    /// Returned as the string "999" from GetNewObjectKey and then expected as the integer written
    /// to Documento.AttachmentEntry, so the test checks that the new key is parsed and stored.
    /// </summary>
    private const int ValorFake = 999;
    /// <summary>
    /// Return codes for the mocked Add/Update calls: zero is treated as success, while the negative
    /// code drives the failure test together with GetLastErrorCode.
    /// </summary>
    private const int CodigoDeSucessoDoSap = 0;
    private const int CodigoDeErroDoSap = -5001;
    private const int IndiceZeroParaLeituraDoXml = 0;
    private const int QuantidadeDeUmCampo = 1;
    private const string TipoDeDocumentoTeste = "46";
    private const string CampoCodigoDoAnexo = "Codigo";
    private const string CampoDiretorioDestino = "DiretorioDestino";
    private const string DiretorioDestinoDeTeste = @"C:\TortaRiaTeste\AnexosDestino";
    private const string XmlDaContaAPagarSemAnexo = "<Payments><row></row></Payments>";
    private const string DescricaoDeErroDeTeste = "Erro simulado do SAP ao atualizar anexo";

    [Fact]
    public void VincularAnexoLcm_nao_deve_vincular_quando_versao_do_sap_for_anterior_a_10()
    {
        var mockTodosOsLancamentoContabilDoSap = new Mock<ITodosOsLancamentoContabilDoSap>();
        // The false flag is the only difference from the other setups; Item1 keeps just the
        // repository from the returned tuple because no other mock is checked here.
        var repositorioSbo = ObterRepositorioComMocks(false, todosOsLancamentoContabilDoSap: mockTodosOsLancamentoContabilDoSap.Object).Item1;

        repositorioSbo.VincularAnexoLcm(ObterIdDoDocumentoLcm(), ObterAnexoParaTeste());

        // Never querying the journal entries shows that the method returns before any lookup when
        // the flag is false.
        mockTodosOsLancamentoContabilDoSap
            .Verify(x => x.ObterPor(It.IsAny<List<int>>(), null), Times.Never);
    }

    [Fact]
    public void VincularAnexoContaAPagar_nao_deve_vincular_quando_versao_do_sap_for_anterior_a_10()
    {
        var mockTodosOsContaPagarDoSap = new Mock<ITodosOsContaPagarDoSap>();
        var repositorioSbo = ObterRepositorioComMocks(false, todosOsContaPagarDoSap: mockTodosOsContaPagarDoSap.Object).Item1;

        repositorioSbo.VincularAnexoContaAPagar(ObterIdDoDocumentoContaAPagar(), ObterAnexoParaTeste());

        mockTodosOsContaPagarDoSap
            .Verify(x => x.ObterPor(It.IsAny<List<int>>(), null), Times.Never);
    }

    [Fact]
    public void VincularAnexoLcm_nao_deve_reprocessar_quando_anexo_ja_possui_codigo()
    {
        var mockTodosOsLancamentoContabilDoSap = new Mock<ITodosOsLancamentoContabilDoSap>();
        mockTodosOsLancamentoContabilDoSap
            .Setup(x => x.ObterPor(It.IsAny<List<int>>(), null))
            .Returns(new List<LancamentoContabil>
            {
                new()
                {
                    TransacaoId = TransacaoIdDeTeste,
                    DocumentoId = TransacaoIdDeTeste
                }
            });
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocks(true, mockTodosOsLancamentoContabilDoSap.Object);
        // Every recordset request returns a row whose Codigo is 601, so the repository sees an
        // existing attachment for the entry.
        mocksDeAnexoSbo.Company
            .Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(ObterRecordSetComUmaLinha(CampoCodigoDoAnexo, AnexoIdExistente).Object);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        var anexo = ObterAnexoParaTeste();
        // A non-zero Codigo on the incoming attachment is what the test expects to stop
        // processing; it holds even though 501 differs from the 601 the recordset reports.
        anexo.Codigo = 501;

        repositorioSbo.VincularAnexoLcm(ObterIdDoDocumentoLcm(), anexo);

        // Neither Update nor Add may run, so nothing is written to the attachment object.
        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Never);
        mocksDeAnexoSbo.Anexos.Verify(x => x.Add(), Times.Never);
    }

    [Fact]
    public void VincularAnexoContaAPagar_deve_atualizar_anexo_existente_quando_conta_a_pagar_ja_possui_anexo_sem_codigo_no_anexo_recebido()
    {
        var mockTodosOsContaPagarDoSap = new Mock<ITodosOsContaPagarDoSap>();
        mockTodosOsContaPagarDoSap
            .Setup(x => x.ObterPor(It.IsAny<List<int>>(), null))
            .Returns(new List<ContaPagar>
            {
                new()
                {
                    NumeroInterno = ContaPagarIdDeTeste,
                    TipoDocumento = TipoDeDocumentoTeste
                }
            });
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocks(true, todosOsContaPagarDoSap: mockTodosOsContaPagarDoSap.Object);
        mocksDeAnexoSbo.ContaAPagar.Setup(x => x.GetByKey(ContaPagarIdDeTeste)).Returns(true);
        // The order of the two returns matters: the first recordset request must be answered with
        // the attachment code (601) and the second with the destination directory. If the
        // repository asked for them in the other order, it would read fields that are not in those
        // rows.
        mocksDeAnexoSbo.Company.SetupSequence(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(ObterRecordSetComUmaLinha(CampoCodigoDoAnexo, AnexoIdExistente).Object)
            .Returns(ObterRecordSetComUmaLinha(CampoDiretorioDestino, DiretorioDestinoDeTeste).Object);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        mocksDeAnexoSbo.Anexos.Setup(x => x.Update()).Returns(CodigoDeSucessoDoSap);
        var anexo = ObterAnexoParaTeste();

        repositorioSbo.VincularAnexoContaAPagar(ObterIdDoDocumentoContaAPagar(), anexo);

        // One new line is added to the existing attachment (601) and saved with Anexos.Update; the
        // payment itself is not updated because it already points to that attachment.
        mocksDeAnexoSbo.Linha.Verify(x => x.Add(), Times.Once);
        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Once);
        mocksDeAnexoSbo.ContaAPagar.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void VincularAnexoContaAPagar_nao_deve_reprocessar_quando_anexo_ja_possui_codigo()
    {
        var mockTodosOsContaPagarDoSap = new Mock<ITodosOsContaPagarDoSap>();
        mockTodosOsContaPagarDoSap
            .Setup(x => x.ObterPor(It.IsAny<List<int>>(), null))
            .Returns(new List<ContaPagar>
            {
                new()
                {
                    NumeroInterno = ContaPagarIdDeTeste,
                    TipoDocumento = TipoDeDocumentoTeste
                }
            });
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocks(true, todosOsContaPagarDoSap: mockTodosOsContaPagarDoSap.Object);
        mocksDeAnexoSbo.ContaAPagar.Setup(x => x.GetByKey(ContaPagarIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Company
            .Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(ObterRecordSetComUmaLinha(CampoCodigoDoAnexo, AnexoIdExistente).Object);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        var anexo = ObterAnexoParaTeste();
        // The same code-already-set case as the journal-entry test, now also checking that the
        // payment object is never updated.
        anexo.Codigo = 501;

        repositorioSbo.VincularAnexoContaAPagar(ObterIdDoDocumentoContaAPagar(), anexo);

        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Never);
        mocksDeAnexoSbo.Anexos.Verify(x => x.Add(), Times.Never);
        mocksDeAnexoSbo.ContaAPagar.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void VincularAnexoNota_deve_incluir_novo_anexo_quando_documento_nao_possui_anexo_vinculado()
    {
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocksParaNota();
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        // An AttachmentEntry of 0 plus a failed GetByKey(0) means the nota has no attachment, so a
        // new one is created with Add.
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdInexistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdInexistente)).Returns(false);
        mocksDeAnexoSbo.Anexos.Setup(x => x.Add()).Returns(CodigoDeSucessoDoSap);
        mocksDeAnexoSbo.Company.Setup(x => x.GetNewObjectKey()).Returns(ValorFake.ToString());

        repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), ObterAnexoParaTeste());

        mocksDeAnexoSbo.Anexos.Verify(x => x.Add(), Times.Once);
        // After Add succeeds, the key from GetNewObjectKey ("999" → 999) must be written to the
        // nota and the nota saved with one Update.
        mocksDeAnexoSbo.Documento.VerifySet(x => x.AttachmentEntry = ValorFake);
        mocksDeAnexoSbo.Documento.Verify(x => x.Update(), Times.Once);
    }

    [Fact]
    public void VincularAnexoNota_nao_deve_duplicar_quando_arquivo_ja_esta_vinculado_ao_documento()
    {
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocksParaNota();
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdExistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        mocksDeAnexoSbo.Linha.Setup(x => x.Count).Returns(1);
        // The existing line holds "boleto_teste" and the incoming file is "boleto_teste.pdf". The
        // test expects a name match without the extension to count as a duplicate, so nothing is
        // updated.
        mocksDeAnexoSbo.Linha.Setup(x => x.FileName).Returns("boleto_teste");

        var anexo = ObterAnexoParaTeste();

        repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), anexo);

        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Never);
        mocksDeAnexoSbo.Documento.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void VincularAnexoNota_deve_adicionar_novo_arquivo_ao_anexo_existente_quando_nao_ha_duplicidade()
    {
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocksParaNota();
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdExistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        mocksDeAnexoSbo.Anexos.Setup(x => x.Update()).Returns(CodigoDeSucessoDoSap);
        mocksDeAnexoSbo.Linha.Setup(x => x.Count).Returns(1);
        // The only existing line has a different name, so the file is appended to the existing
        // attachment and not to a new one.
        mocksDeAnexoSbo.Linha.Setup(x => x.FileName).Returns("anexo_ja_vinculado");

        var anexo = ObterAnexoParaTeste();

        repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), anexo);

        mocksDeAnexoSbo.Linha.Verify(x => x.Add(), Times.Once);
        // SourcePath must take the incoming DiretorioAnexo, which is string.Empty in
        // ObterAnexoParaTeste.
        mocksDeAnexoSbo.Linha.VerifySet(x => x.SourcePath = anexo.DiretorioAnexo);
        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Once);
        // The nota is not updated because its AttachmentEntry already points to the attachment
        // that received the new line.
        mocksDeAnexoSbo.Documento.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void VincularAnexoNota_deve_percorrer_todas_as_linhas_do_anexo_antes_de_concluir_que_nao_ha_duplicidade()
    {
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocksParaNota();
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdExistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        mocksDeAnexoSbo.Linha.Setup(x => x.Count).Returns(2);
        // The first line differs and the second matches. The verifications below require the loop
        // to visit both lines and not stop at the first mismatch before it decides.
        mocksDeAnexoSbo.Linha.SetupSequence(x => x.FileName)
            .Returns("anexo_ja_vinculado")
            .Returns("boleto_teste");

        var anexo = ObterAnexoParaTeste();

        repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), anexo);

        mocksDeAnexoSbo.Linha.Verify(x => x.SetCurrentLine(0), Times.Once);
        mocksDeAnexoSbo.Linha.Verify(x => x.SetCurrentLine(1), Times.Once);
        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Never);
        mocksDeAnexoSbo.Documento.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void VincularAnexoNota_deve_lancar_excecao_e_reverter_transacao_quando_falha_ao_atualizar_anexo_existente()
    {
        var (repositorioSbo, mocksDeAnexoSbo, mockControleDeTransacao) = ObterRepositorioComMocksParaNota();
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdExistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(AnexoIdExistente)).Returns(true);
        // Update returns the error code, and GetLastErrorCode/GetLastErrorDescription supply what
        // the repository is expected to put into the exception.
        mocksDeAnexoSbo.Anexos.Setup(x => x.Update()).Returns(CodigoDeErroDoSap);
        mocksDeAnexoSbo.Company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDeErroDoSap);
        mocksDeAnexoSbo.Company.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDeErroDeTeste);
        mocksDeAnexoSbo.Linha.Setup(x => x.Count).Returns(1);
        mocksDeAnexoSbo.Linha.Setup(x => x.FileName).Returns("anexo_ja_vinculado");
        var anexo = ObterAnexoParaTeste();

        // The exception must be the base Exception type, and its message must carry the DI API
        // description.
        var excecao = Assert.Throws<Exception>(() => repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), anexo));

        Assert.Contains(DescricaoDeErroDeTeste, excecao.Message);
        // The failed update must roll back the transaction exactly once before the exception
        // leaves the method.
        mockControleDeTransacao.Verify(x => x.RollBack(), Times.Once);
    }

    /// <summary>
    /// Each IdDoDocumento builder returns a one-element list that pairs a TipoDoDocumento value,
    /// cast to int, with the test key that the matching GetByKey or ObterPor setup expects.
    /// </summary>
    private List<IdDoDocumento> ObterIdDoDocumentoLcm()
    {
        return new List<IdDoDocumento>
        {
            new()
            {
                TipoDoDocumento = (int)TipoDoDocumento.Lcm,
                DocumentoId = TransacaoIdDeTeste
            }
        };
    }

    private List<IdDoDocumento> ObterIdDoDocumentoContaAPagar()
    {
        return new List<IdDoDocumento>
        {
            new()
            {
                TipoDoDocumento = (int)TipoDoDocumento.ContaAPagar,
                DocumentoId = ContaPagarIdDeTeste
            }
        };
    }

    private List<IdDoDocumento> ObterIdDoDocumentoNota()
    {
        return new List<IdDoDocumento>
        {
            new()
            {
                TipoDoDocumento = (int)TipoDoDocumento.Nota,
                DocumentoId = DocumentoIdDeTeste
            }
        };
    }

    /// <summary>
    /// The attachment every test starts from: a PDF named "boleto_teste.pdf" with an empty
    /// directory. Codigo keeps its default unless a test sets it, which the code-already-set tests
    /// do.
    /// </summary>
    private AnexoSbo ObterAnexoParaTeste()
    {
        return new AnexoSbo
        {
            NomeArquivo = "boleto_teste.pdf",
            ExtensaoArquivo = "pdf",
            DiretorioAnexo = string.Empty
        };
    }

    /// <summary>
    /// A recordset mock with EoF true from the start, so code that reads until EoF finds no rows.
    /// </summary>
    private static Mock<Recordset> ObterRecordSetVazio()
    {
        var mockRecordset = new Mock<Recordset>();
        mockRecordset.Setup(x => x.EoF).Returns(true);
        return mockRecordset;
    }

    /// <summary>
    /// Groups the mocks used by the Lcm and payment tests. Linha is the mock on which tests check
    /// Add, Count, FileName, SourcePath and SetCurrentLine for attachment lines.
    /// </summary>
    private class MocksDeAnexoSbo
    {
        public Mock<ICompany> Company { get; set; }
        public Mock<Attachments2> Anexos { get; set; }
        public Mock<Attachments2_Lines> Linha { get; set; }
        public Mock<Payments> ContaAPagar { get; set; }
    }

    /// <summary>
    /// Same grouping for the nota tests, where Documento replaces the payment mock and is checked
    /// for GetByKey, AttachmentEntry and Update.
    /// </summary>
    private class MocksDeAnexoSboNota
    {
        public Mock<ICompany> Company { get; set; }
        public Mock<Attachments2> Anexos { get; set; }
        public Mock<Attachments2_Lines> Linha { get; set; }
        public Mock<Documents> Documento { get; set; }
    }
}
