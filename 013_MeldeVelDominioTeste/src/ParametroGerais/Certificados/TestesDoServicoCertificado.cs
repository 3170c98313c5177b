using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ParametroGerais.Certificados;

/// <summary>
/// Adding a certificate (Cadastro de Certificados) keeps its file, for the bank APIs to load it later.
/// </summary>
public class TestesDoServicoCertificado
{
    [Fact]
    public void Certificado_incluido_guarda_o_seu_arquivo()
    {
        var certificados = new Mock<ITodosOsCertificado>();
        var arquivos = new Mock<ITodosOsDeArquivosCobranca>();
        arquivos.Setup(x => x.Incluir(It.IsAny<ArquivoCobranca>())).Returns(77);
        var servico = new ServicoCertificado(certificados.Object, arquivos.Object, Mock.Of<ITodasAsFiliais>(),
            Mock.Of<IUsuarioConectado>(), new ValidadorDeCertificado());
        var certificado = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        certificado.ArquivoId = 0;

        servico.Salvar(certificado);

        arquivos.Verify(x => x.Incluir(certificado.Arquivo));
        certificados.Verify(x => x.Incluir(It.Is<Certificado>(c => c.ArquivoId == 77)));
    }
}
