/*
 * Tests the service that saves an invoice-model report's PDF stream to disk and returns the path
 * it used. Each test makes a new folder under the system temp path and builds a report from a name
 * and an in-memory byte stream, plus a local company. The target path ends in boleto.pdf. The
 * service is expected to prefix the file name with the report name and an underscore, or with
 * RelatorioDeFatura when no name is given.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

/// <summary>
/// Same collection as the repository tests, so it does not run in parallel with them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsExportacaoDeBoletoDeCobrancaStream
{
    private const string NomeDoArquivoBoleto = "boleto.pdf";

    private readonly ITodasAsExportacaoDeBoletoDeCobrancaStream _servico;

    public TestesDeTodasAsExportacaoDeBoletoDeCobrancaStream(TesteFixture fixture)
    {
        _servico = fixture.Provider.GetRequiredService<ITodasAsExportacaoDeBoletoDeCobrancaStream>();
    }

    [Fact]
    public void Deve_salvar_pdf_do_relatorio_modelo_de_fatura()
    {
        // A fresh GUID folder per test keeps one test's files out of another's.
        var pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(pasta);

        try
        {
            //Arrange
            var arquivo     = new byte[] { 1, 2, 3, 4 };
            // Report name RelatorioTeste and target boleto.pdf give the saved file
            // RelatorioTeste_boleto.pdf, which is why the checks use the returned path and not
            // caminho.
            var relatorio   = DadosDeBoletosDeCobrancaParaTeste.ObterRelatorioModeloFatura("RelatorioTeste", null, new MemoryStream(arquivo));
            var empresa     = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal();
            var caminho     = Path.Combine(pasta, NomeDoArquivoBoleto);

            //Act
            string resultado = _servico.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresa, caminho);

            //Assert
            Assert.True(File.Exists(resultado));
            // Byte-for-byte equality shows the stream is written unchanged, here the four bytes 1,
            // 2, 3, 4.
            Assert.Equal(arquivo, File.ReadAllBytes(resultado));
        }
        finally
        {
            // Recursive delete removes the saved PDF with the folder; being in finally, it runs
            // even when an assertion throws.
            Directory.Delete(pasta, true);
        }
    }

    [Fact]
    public void Deve_adicionar_nome_do_relatorio_ao_nome_do_arquivo()
    {
        var pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(pasta);

        try
        {
            //Arrange
            var relatorio   = DadosDeBoletosDeCobrancaParaTeste.ObterRelatorioModeloFatura("MinhaFatura", null, new MemoryStream(new byte[] { 1, 2, 3 }));
            var empresa     = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal();
            // Only the file name is asserted: MinhaFatura, an underscore, then this name.
            var caminho     = Path.Combine(pasta, NomeDoArquivoBoleto);

            //Act
            string resultado = _servico.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresa, caminho);

            //Assert
            Assert.Equal("MinhaFatura_boleto.pdf", Path.GetFileName(resultado));
        }
        finally
        {
            Directory.Delete(pasta, true);
        }
    }

    [Fact]
    public void Deve_usar_nome_padrao_quando_nome_do_relatorio_nao_for_informado()
    {
        var pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(pasta);

        try
        {
            //Arrange
            var relatorio   = DadosDeBoletosDeCobrancaParaTeste.ObterRelatorioModeloFatura(null, null, new MemoryStream(new byte[] { 1, 2, 3 }));
            var empresa     = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal();
            // With no report name, RelatorioDeFatura is expected in its place, giving
            // RelatorioDeFatura_boleto.pdf.
            var caminho     = Path.Combine(pasta, NomeDoArquivoBoleto);

            //Act
            string resultado = _servico.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresa, caminho);

            //Assert
            Assert.Equal("RelatorioDeFatura_boleto.pdf", Path.GetFileName(resultado));
        }
        finally
        {
            Directory.Delete(pasta, true);
        }
    }

    [Fact]
    public void Deve_substituir_arquivo_quando_conteudo_for_diferente()
    {
        var pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(pasta);

        try
        {
            //Arrange
            var caminhoBoleto                       = Path.Combine(pasta, NomeDoArquivoBoleto);
            // This is the exact path the service produces for RelatorioTeste. It is filled with
            // different bytes beforehand, so the test shows an existing file gets overwritten.
            var caminhoArquivoExistenteDiferente    = Path.Combine(pasta, "RelatorioTeste_boleto.pdf");
            File.WriteAllBytes(caminhoArquivoExistenteDiferente, [9, 9, 9]);

            var novoConteudo    = new byte[] { 1, 2, 3 };
            var relatorio       = DadosDeBoletosDeCobrancaParaTeste.ObterRelatorioModeloFatura("RelatorioTeste", null, new MemoryStream(novoConteudo));
            var empresa         = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal();

            //Act
            string resultado = _servico.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresa, caminhoBoleto);

            //Assert
            Assert.Equal(novoConteudo, File.ReadAllBytes(resultado));
        }
        finally
        {
            Directory.Delete(pasta, true);
        }
    }
}
