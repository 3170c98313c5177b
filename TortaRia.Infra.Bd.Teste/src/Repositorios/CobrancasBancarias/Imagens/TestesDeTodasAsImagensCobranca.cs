/*
 * Integration tests that take ITodasAsImagensCobranca from the shared fixture's service provider.
 * They check that both the plain path query and the custom-image extraction for file code 10
 * return the Bancos\Imagens folder beside the running executable.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Imagens;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsImagensCobranca
{
    private const int CodigoDeArquivoInexistente = 10;
    private const string PastaDeImagensPadrao = @"Bancos\Imagens";

    private readonly ITodasAsImagensCobranca _repositorio;

    public TestesDeTodasAsImagensCobranca(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsImagensCobranca>();
    }

    [Fact]
    public void Deve_obter_caminho_das_imagens_padrao()
    {
        var retorno = _repositorio.ObterCaminhoDasImagens();

        Assert.Equal(ObterCaminhoEsperado(), retorno);
    }

    [Fact]
    public void Deve_retornar_caminho_das_imagens_padrao_ao_extrair_imagens_customizadas()
    {
        var retorno = _repositorio.ExtrairImagensCustomizadasERetornarCaminho(CodigoDeArquivoInexistente);

        Assert.Equal(ObterCaminhoEsperado(), retorno);
    }

    /// <summary>
    /// On Windows, an executable at C:\app\test.exe gives C:\app\Bancos\Imagens. A missing main
    /// module or directory falls back to an empty string before the join.
    /// </summary>
    private static string ObterCaminhoEsperado()
    {
        var caminhoDoExecutavel = Process.GetCurrentProcess().MainModule?.FileName ?? string.Empty;

        return Path.Combine(Path.GetDirectoryName(caminhoDoExecutavel) ?? string.Empty, PastaDeImagensPadrao);
    }
}
