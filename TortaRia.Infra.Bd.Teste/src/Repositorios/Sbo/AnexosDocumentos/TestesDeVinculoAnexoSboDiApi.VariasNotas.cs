/*
 * Tests how VincularAnexoNota walks several notes and how it reports a failure. The first test
 * gives two notes, the first already holding the file by name and the second holding another file,
 * and expects one new line named by splitting at the last dot, then one Update. The second test
 * makes the note's Update return an error code and expects the error text in the exception and one
 * rollback. Both use the mocks from ObterRepositorioComMocksParaNota.
 */
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.Documentos;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

/// <summary>
/// A file whose name holds more than one dot, linked to more than one note.
/// </summary>
public partial class TestesDeVinculoAnexoSboDiApi
{
    /// <summary>
    /// The second note's id, used alongside DocumentoIdDeTeste by ObterIdsDeDuasNotas.
    /// </summary>
    private const int OutroDocumentoIdDeTeste = 6002;
    /// <summary>
    /// The second note's attachment entry, returned on the second read of AttachmentEntry.
    /// </summary>
    private const int OutroAnexoIdExistente = 602;

    [Fact]
    public void VincularAnexoNota_deve_seguir_para_a_proxima_nota_quando_a_primeira_ja_tem_o_arquivo()
    {
        var (repositorioSbo, mocksDeAnexoSbo, _) = ObterRepositorioComMocksParaNota();
        // GetByKey succeeds for any id, so both notes load.
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(It.IsAny<int>())).Returns(true);
        // The first note already holds "nf.123"; the second has an attachment with another file.
        mocksDeAnexoSbo.Documento.SetupSequence(x => x.AttachmentEntry).Returns(AnexoIdExistente).Returns(OutroAnexoIdExistente);
        mocksDeAnexoSbo.Anexos.Setup(x => x.GetByKey(It.IsAny<int>())).Returns(true);
        mocksDeAnexoSbo.Linha.Setup(x => x.Count).Returns(1);
        // Each read of FileName takes the next value: "nf.123" first, then "anexo_ja_vinculado",
        // so the number of reads decides which value each note sees.
        mocksDeAnexoSbo.Linha.SetupSequence(x => x.FileName).Returns("nf.123").Returns("anexo_ja_vinculado");
        // "nf.123.pdf" splits at its last dot into name "nf.123" and extension "pdf".
        var anexo = new AnexoSbo { NomeArquivo = "nf.123.pdf", DiretorioAnexo = string.Empty };

        repositorioSbo.VincularAnexoNota(ObterIdsDeDuasNotas(), anexo);

        // Exactly one line is added across both notes, with the split name and extension, and the
        // attachment is updated once.
        mocksDeAnexoSbo.Linha.Verify(x => x.Add(), Times.Once);
        mocksDeAnexoSbo.Linha.VerifySet(x => x.FileName = "nf.123");
        mocksDeAnexoSbo.Linha.VerifySet(x => x.FileExtension = "pdf");
        mocksDeAnexoSbo.Anexos.Verify(x => x.Update(), Times.Once);
    }

    [Fact]
    public void VincularAnexoNota_deve_lancar_excecao_e_reverter_transacao_quando_falha_ao_apontar_a_nota_para_o_novo_anexo()
    {
        var (repositorioSbo, mocksDeAnexoSbo, mockControleDeTransacao) = ObterRepositorioComMocksParaNota();
        // Only DocumentoIdDeTeste loads, the single id given by ObterIdDoDocumentoNota.
        mocksDeAnexoSbo.Documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        mocksDeAnexoSbo.Documento.Setup(x => x.AttachmentEntry).Returns(AnexoIdInexistente);
        // Update returns the error code, so the repository reads the description from the company
        // mock.
        mocksDeAnexoSbo.Documento.Setup(x => x.Update()).Returns(CodigoDeErroDoSap);
        mocksDeAnexoSbo.Company.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDeErroDeTeste);

        // Assert.Throws requires exactly Exception, not a derived type.
        var excecao = Assert.Throws<Exception>(() => repositorioSbo.VincularAnexoNota(ObterIdDoDocumentoNota(), ObterAnexoParaTeste()));

        // The company's error description must appear in the message.
        Assert.Contains(DescricaoDeErroDeTeste, excecao.Message);
        // The transaction must be rolled back exactly once.
        mockControleDeTransacao.Verify(x => x.RollBack(), Times.Once);
    }

    /// <summary>
    /// Two ids of type Nota: DocumentoIdDeTeste first, then OutroDocumentoIdDeTeste.
    /// </summary>
    private static List<IdDoDocumento> ObterIdsDeDuasNotas() =>
    [
        new() { TipoDoDocumento = (int)TipoDoDocumento.Nota, DocumentoId = DocumentoIdDeTeste },
        new() { TipoDoDocumento = (int)TipoDoDocumento.Nota, DocumentoId = OutroDocumentoIdDeTeste }
    ];
}
