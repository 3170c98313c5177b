/*
 * Checks how IServicoCertificado saves and reads certificates, using the resolver and mocks that
 * TesteBase supplies. The test relies on ObterMock returning the same mock that the service from
 * Obter receives. Saving a certificate whose ArquivoId is 0 stores its file first and saves the
 * certificate with the new file id. Reading the list leaves every file empty, while reading one
 * certificate by code attaches the file whose Codigo matches its ArquivoId.
 */
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ParametroGerais.Certificados;

/// <summary>
/// Adding a certificate (Cadastro de Certificados) keeps its file, for the bank APIs to load it later;
/// the list that 010 answers leaves the file out, one certificate read by its code brings it.
/// </summary>
public class TestesDoServicoCertificado : TesteBase
{
    [Fact]
    public void Certificado_incluido_guarda_o_seu_arquivo()
    {
        var certificados = ObterMock<ITodosOsCertificado>();
        var arquivos = ObterMock<ITodosOsDeArquivosCobranca>();
        // The file repository hands out id 77, which the saved certificate must then carry.
        arquivos.Setup(x => x.Incluir(It.IsAny<ArquivoCobranca>())).Returns(77);
        var servico = Obter<IServicoCertificado>();
        var certificado = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        // ArquivoId 0 marks the file as not yet stored, so Salvar has to add it.
        certificado.ArquivoId = 0;

        servico.Salvar(certificado);

        arquivos.Verify(x => x.Incluir(certificado.Arquivo));
        certificados.Verify(x => x.Incluir(It.Is<Certificado>(c => c.ArquivoId == 77)));
    }

    [Fact]
    public void Lista_de_certificados_vem_sem_o_arquivo_e_o_certificado_pelo_codigo_com_ele()
    {
        var guardados = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste();
        // The stored certificates come back without files, and the list must stay that way even
        // though the file repository below would return contents.
        guardados.ForEach(c => c.Arquivo = null);
        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterTodos()).Returns(guardados);
        // Certificate 10 points at file 110, so of the two files returned it must pick 110, whose
        // content is 1, 2, 3, and not 120.
        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterPor(10)).Returns(new Certificado { Codigo = 10, ArquivoId = 110 });
        ObterMock<ITodosOsDeArquivosCobranca>().Setup(x => x.ObterTodosPor(It.IsAny<List<int>>()))
            .Returns(new List<ArquivoCobranca> { new() { Codigo = 110, Conteudo = [1, 2, 3] }, new() { Codigo = 120, Conteudo = [4] } });
        var servico = Obter<IServicoCertificado>();

        var lista = servico.ObterTodos(true);
        var certificado = servico.ObterPor(10);

        Assert.All(lista, c => Assert.Null(c.Arquivo));
        Assert.Equal(new byte[] { 1, 2, 3 }, certificado.Arquivo.Conteudo);
    }
}
