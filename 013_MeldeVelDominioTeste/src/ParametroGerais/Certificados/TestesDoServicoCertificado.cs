using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ParametroGerais.Certificados;

/// <summary>
/// Adding a certificate (Cadastro de Certificados) keeps its file, for the bank APIs to load it later.
/// </summary>
public class TestesDoServicoCertificado : TesteBase
{
    [Fact]
    public void Certificado_incluido_guarda_o_seu_arquivo()
    {
        var certificados = ObterMock<ITodosOsCertificado>();
        var arquivos = ObterMock<ITodosOsDeArquivosCobranca>();
        arquivos.Setup(x => x.Incluir(It.IsAny<ArquivoCobranca>())).Returns(77);
        var servico = Obter<IServicoCertificado>();
        var certificado = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        certificado.ArquivoId = 0;

        servico.Salvar(certificado);

        arquivos.Verify(x => x.Incluir(certificado.Arquivo));
        certificados.Verify(x => x.Incluir(It.Is<Certificado>(c => c.ArquivoId == 77)));
    }
}
