/*
 * Exercises ITodosOsArquivosZip.ObterArquivosZip, resolving it from the shared fixture's service
 * provider. Each test places attachment paths in the system temp folder and builds a document with
 * its own note serial from DadosDocumentoOuParcelaParaTeste. It then checks the returned zip path,
 * the files on disk, or the exception thrown.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.DanfesEXml;

/// <summary>
/// Joining this xUnit collection gives the class the shared TesteFixture and keeps it from running
/// in parallel with other classes in the same collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsArquivoZip
{
    private const string ExtensaoPdf = ".pdf";
    private const string ExtensaoZip = ".zip";
    private const string MensagemDeErroAoObterArquivoZip = "Erro ao obter arquivo .zip.";
    private readonly ITodosOsArquivosZip _repositorio;

    public TestesDeTodosOsArquivoZip(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsArquivosZip>();
    }

    [Fact]
    public void Deve_gerar_arquivo_zip_quando_existir_anexo_valido()
    {
        // GetTempFileName creates an empty file on disk, so the attachment exists even though it
        // holds no PDF content.
        var caminhoPdfValido = Path.GetTempFileName();
        var documento = DadosDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(serialDaNota: DadosDocumentoOuParcelaParaTeste.SerialDaNotaParaZipComAnexoValido);

        // Passing null as the danfe folder means no extra copy is expected, unlike
        // Deve_salvar_copia_do_zip_no_path_do_danfe.
        var caminhoZip = _repositorio.ObterArquivosZip([caminhoPdfValido], documento, null);

        Assert.False(string.IsNullOrEmpty(caminhoZip));
        Assert.True(File.Exists(caminhoZip));
        Assert.EndsWith(ExtensaoZip, caminhoZip);
    }

    [Fact]
    public void Nao_deve_gerar_zip_quando_anexo_nao_existir()
    {
        var documento = DadosDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(serialDaNota: DadosDocumentoOuParcelaParaTeste.SerialDaNotaParaAnexoInexistente);
        // A fresh Guid names a path that does not exist, so the only attachment given is missing.
        var caminhoInexistente = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}{ExtensaoPdf}");

        var caminhoZip = _repositorio.ObterArquivosZip([caminhoInexistente], documento, null);

        // File.Exists returns false for null, empty or absent paths, so this passes whether the
        // repository returns nothing or a path with no file behind it.
        Assert.False(File.Exists(caminhoZip));
    }

    [Fact]
    public void Deve_ignorar_anexo_inexistente_e_gerar_zip_com_anexo_valido()
    {
        var caminhoPdfValido = Path.GetTempFileName();
        var caminhoInexistente = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}{ExtensaoPdf}");
        var documento = DadosDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(serialDaNota: DadosDocumentoOuParcelaParaTeste.SerialDaNotaParaAnexoValidoEInexistente);

        // The missing path comes first, so the repository must skip it and go on to the valid one
        // rather than stop.
        var caminhoZip = _repositorio.ObterArquivosZip([caminhoInexistente, caminhoPdfValido], documento, null);

        Assert.True(File.Exists(caminhoZip));
    }

    [Fact]
    public void Deve_salvar_copia_do_zip_no_path_do_danfe()
    {
        var caminhoPdfValido = Path.GetTempFileName();
        var pathDoDanfe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        // The folder is created beforehand under a Guid name, so it is new for this run.
        Directory.CreateDirectory(pathDoDanfe);

        var documento = DadosDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(serialDaNota: DadosDocumentoOuParcelaParaTeste.SerialDaNotaParaCopiaNoPathDoDanfe);

        var caminhoZip = _repositorio.ObterArquivosZip([caminhoPdfValido], documento, pathDoDanfe);
        // The expected copy name joins serial and series; with serial 103 and series 1 it is
        // NFe103_1.zip.
        var caminhoCopiaNoDanfe = Path.Combine(pathDoDanfe, $"NFe{documento.SerialDaNota}_{documento.SerieStr}{ExtensaoZip}");

        Assert.True(File.Exists(caminhoZip));
        Assert.True(File.Exists(caminhoCopiaNoDanfe));
    }

    [Fact]
    public void Deve_retornar_erro_quando_inscricao_tiver_menos_de_cinco_digitos()
    {
        var documento = DadosDocumentoOuParcelaParaTeste.ObterDocumentoOuParcela(
            inscricaoParceiro: DadosDocumentoOuParcelaParaTeste.InscricaoParceiroComMenosDeCincoDigitos,
            serialDaNota: DadosDocumentoOuParcelaParaTeste.SerialDaNotaParaInscricaoInvalida);

        // Assert.Throws matches only the exact Exception type, not subclasses; with an empty
        // attachment list, the three-digit registration is the scenario left to trigger the error.
        var erro = Assert.Throws<Exception>(() => _repositorio.ObterArquivosZip([], documento, null));
        Assert.Contains(MensagemDeErroAoObterArquivoZip, erro.Message);
    }
}
