/*
 * Wires RemessasCobrancaController to a service provider holding a mocked remittance service, the
 * real billing-file service and the file infrastructure service. It calls the controller's
 * SalvarArquivo and checks that the answer is the exported file. The mocked SalvarArquivo saves by
 * exporting one stored file into the folder the controller passes.
 */
using System.Text;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Arquivos;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Web.API.Controllers.CobrancasBancaria.RemessasCobranca;
using TortaRia.Web.API.ViewModels.RemessasCobranca;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The web API's download of a remittance answers the file that the remittance service exports
/// into the temporary folder through the billing files' repository.
/// </summary>
public class TestesDoArquivoDaRemessaPelaApi
{
    [Fact]
    public void Download_da_remessa_responde_o_arquivo_exportado()
    {
        var arquivos = new ServicoDeArquivoCobranca(new TodosOsDeArquivosCobranca(null!, null!, null!));
        // A fresh name per run keeps the exported file apart from any other file in the temporary
        // folder.
        var nome = $"CB{Guid.NewGuid():N}.REM";
        var servico = new Mock<IServicoDeRemessaDeCobranca>();
        // Remittance 3 holds one stored file, id 9, the same code the export writes.
        servico.Setup(s => s.ObterPor(3, true)).Returns(new RemessaCobranca { Codigo = 3, Arquivos = { new RemessaCobrancaArquivo { ArquivoId = 9 } } });
        // As the service saves a remittance: each of its stored files exported into the folder.
        servico.Setup(s => s.SalvarArquivo(It.IsAny<RemessaCobranca>(), It.IsAny<string>()))
            .Callback((RemessaCobranca _, string pasta) => arquivos.Exportar(new ArquivoCobranca { Codigo = 9, Nome = nome, Conteudo = Encoding.ASCII.GetBytes("01REMESSA") }, pasta, true));
        // servico.Object is typed IServicoDeRemessaDeCobranca, so AddSingleton registers it under
        // that interface for the controller to resolve.
        var provedor = new ServiceCollection().AddSingleton(servico.Object).AddSingleton<IServicoDeArquivoCobranca>(arquivos)
            .AddSingleton<IServicoDeInfraArquivo>(new ServicoDeInfraArquivo()).BuildServiceProvider();
        // A DefaultHttpContext gives the controller a request context to answer through.
        var controller = new RemessasCobrancaController(provedor) { ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() } };

        var resposta = controller.SalvarArquivo(new RemessaCobrancaDto { RemessasCobranca = { new RemessaCobranca { Codigo = 3, Descricao = nome } } });

        // The answer must be a FileContentResult with the exported bytes and the name given as
        // Descricao.
        var arquivo = Assert.IsType<FileContentResult>(resposta);
        Assert.Equal(("01REMESSA", nome), (Encoding.ASCII.GetString(arquivo.FileContents), arquivo.FileDownloadName));
    }
}
