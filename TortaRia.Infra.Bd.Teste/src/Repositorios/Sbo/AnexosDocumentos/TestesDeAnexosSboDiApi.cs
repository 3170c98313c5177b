/*
 * Tests the DI API attachment repository against mocks. Each test gets a repository and the
 * related mocks from ObterRepositorioComMocks, adds one AnexoSbo through Adicionar, and then
 * checks one of three things: the values written back into the entity, the values set on the
 * attachment line, or an effect on the file system. The second tuple item is the mock whose Add is
 * verified or stubbed, and the third is the line whose FileName and FileExtension setters are
 * checked.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public partial class TestesDeAnexosSboDiApi
{
    private const int CodigoDoAnexoCriado = 999;
    private const string DiretorioDestinoFake = @"C:\TortaRiaTeste\AnexosFake";
    private const string NomeArquivoSemExtensaoExplicita = "boleto_teste.xml";
    private const string ExtensaoInferidaDoNomeDoArquivo = "xml";
    private const string ValorConteudoAntigo = "conteudo antigo";

    [Fact]
    public void Deve_incluir_anexo_via_di_api_e_atribuir_o_codigo_e_diretorio_destino()
    {
        // The test later expects this same directory to appear in DiretorioDestino.
        var (todosOsAnexosSbo, anexos, linhasDeUmAnexos, _) = ObterRepositorioComMocks(DiretorioDestinoFake);
        var anexo = ObterAnexoParaTeste();

        todosOsAnexosSbo.Adicionar(new List<AnexoSbo> { anexo });

        Assert.Equal(CodigoDoAnexoCriado, anexo.Codigo);
        Assert.Equal(DiretorioDestinoFake, anexo.DiretorioDestino);

        // The full name "boleto_teste.pdf" must reach the line in two parts, "boleto_teste" and
        // "pdf".
        linhasDeUmAnexos.VerifySet(x => x.FileName = DadosDeAnexoSboParaTeste.NomeArquivoDeTeste);
        linhasDeUmAnexos.VerifySet(x => x.FileExtension = DadosDeAnexoSboParaTeste.ExtensaoDeTeste);
        anexos.Verify(x => x.Add(), Times.Once);
    }

    [Fact]
    public void Deve_usar_a_extensao_do_nome_do_arquivo_quando_extensaoarquivo_nao_informada()
    {
        var (todosOsAnexosSbo, _, linhasDeUmAnexos, _) = ObterRepositorioComMocks(DiretorioDestinoFake);

        var anexo = ObterAnexoParaTeste();
        // When no extension is given, it is expected to come from the name, so "boleto_teste.xml"
        // should yield the file name "boleto_teste" and the extension "xml".
        anexo.ExtensaoArquivo = null;
        anexo.NomeArquivo = NomeArquivoSemExtensaoExplicita;

        todosOsAnexosSbo.Adicionar(new List<AnexoSbo> { anexo });

        linhasDeUmAnexos.VerifySet(x => x.FileName = DadosDeAnexoSboParaTeste.NomeArquivoDeTeste);
        linhasDeUmAnexos.VerifySet(x => x.FileExtension = ExtensaoInferidaDoNomeDoArquivo);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_sap_di_api_falhar_ao_adicionar_anexo()
    {
        var (todosOsAnexosSbo, anexos, _, _) = ObterRepositorioComMocks(DiretorioDestinoFake);
        // A nonzero return from Add is the DI API's failure signal, and Adicionar is expected to
        // turn it into an exception.
        anexos.Setup(x => x.Add()).Returns(1);

        var anexo = ObterAnexoParaTeste();

        Assert.Throws<Exception>(() => todosOsAnexosSbo.Adicionar(new List<AnexoSbo> { anexo }));
    }

    [Fact]
    public void Deve_apagar_arquivo_local_existente_no_diretorio_de_destino_antes_de_anexar()
    {
        // A real temporary folder is used because the deletion is checked on disk, and the finally
        // block removes the folder even when an assertion fails.
        var diretorioTemporario = Directory.CreateTempSubdirectory().FullName;

        try
        {
            var todosOsAnexosSbo = ObterRepositorioComMocks(diretorioTemporario).Item1;

            var anexo = ObterAnexoParaTeste();
            var arquivoQueDeveSerApagado = Path.Combine(diretorioTemporario, anexo.NomeArquivo);
            File.WriteAllText(arquivoQueDeveSerApagado, ValorConteudoAntigo);

            todosOsAnexosSbo.Adicionar(new List<AnexoSbo> { anexo });

            Assert.False(File.Exists(arquivoQueDeveSerApagado));
        }
        finally
        {
            Directory.Delete(diretorioTemporario, recursive: true);
        }
    }

    /// <summary>
    /// Builds an attachment whose extension matches the one in its name and which points at the
    /// fake directory.
    /// </summary>
    private AnexoSbo ObterAnexoParaTeste()
    {
        return new AnexoSbo
        {
            NomeArquivo = DadosDeAnexoSboParaTeste.NomeArquivoCompletoDeTeste,
            ExtensaoArquivo = DadosDeAnexoSboParaTeste.ExtensaoDeTeste,
            DiretorioAnexo = DiretorioDestinoFake
        };
    }
}
