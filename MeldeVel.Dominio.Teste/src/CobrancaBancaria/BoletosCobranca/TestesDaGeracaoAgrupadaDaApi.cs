/*
 * Drives CobrancasController.ProcessarAgrupados with two invoice instalments and checks that the
 * one grouped slip from GerarBoletoAgrupado is passed to SalvarBoletoAgrupado exactly once. All
 * services are mocks, and their setups chain: the company found by code 1 keys the document
 * lookups, and the list those lookups return is the argument GerarBoletoAgrupado must receive.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Moq;
using TortaRia.Servico.API.Auxiliares;
using TortaRia.Servico.API.Controllers.Cobrancas;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// TortaRia.Servico.API's POST cobrancas/{empresa}/agrupado: the requested instalments of a partner's invoices are
/// generated as one grouped slip, which is saved.
/// </summary>
public class TestesDaGeracaoAgrupadaDaApi
{
    [Fact]
    public void Parcelas_pedidas_sao_salvas_num_boleto_agrupado()
    {
        var empresa = new EmpresaLocal { Codigo = 1 };
        var documentos = new Mock<IServicoDeDocumentoImpressao>();
        // Both documents carry type 13 and instalment 1, matching the two requests; the filter
        // argument is not checked.
        documentos.Setup(x => x.ObterPor(empresa, It.IsAny<FiltroDocumentoImpressao>())).Returns(new List<DocumentoImpressao>
        {
            new() { DocumentoTipo = 13, DocumentoId = 102, ParcelaId = 1 }, new() { DocumentoTipo = 13, DocumentoId = 104, ParcelaId = 1 }
        });
        var porParcela = new List<DocumentoOuParcela> { new() { DocumentoId = 102, ParcelaId = 1 }, new() { DocumentoId = 104, ParcelaId = 1 } };
        // The literal true must match the call. porParcela is the same list instance the
        // GerarBoletoAgrupado setup expects, so the chain holds only if the controller passes this
        // result on.
        documentos.Setup(x => x.ObterDocumentosOuParcela(empresa, It.IsAny<List<DocumentoImpressao>>(), true)).Returns(porParcela);
        var agrupado = new BoletoDeCobranca { Parcelas = { new() { DocumentoId = 102 }, new() { DocumentoId = 104 } } };
        var boletos = new Mock<IServicoDeBoletoDeCobranca>();
        // Every other argument is matched by value, so a call with different arguments gets a null
        // tuple instead of the grouped slip.
        boletos.Setup(x => x.GerarBoletoAgrupado(porParcela, empresa, 0, 0, 0, default, true, false, 0, false, null, false))
            .Returns(System.Tuple.Create(new List<BoletoDeCobranca> { agrupado }, new List<DocumentoExcessao>()));
        // Returns the list it is given, so the save appears to succeed.
        boletos.Setup(x => x.SalvarBoletoAgrupado(It.IsAny<List<BoletoDeCobranca>>(), null)).Returns((List<BoletoDeCobranca> b, System.Action<int, string> _) => b);
        var empresas = new Mock<IServicoDeEmpresaLocal>();
        empresas.Setup(x => x.ObterPor(1)).Returns(empresa);
        var controller = new CobrancasController(boletos.Object, empresas.Object, new Mock<IServicoDeArquivoCobranca>().Object,
            new Mock<ITodasAsExportacaoDeBoletoDeCobrancaStream>().Object, new Mock<IServicoDeBoletoAvulso>().Object,
            new Mock<IEmpresaDoSapConectada>().Object, documentos.Object);

        controller.ProcessarAgrupados(1, new List<GerarBoletoRequest>
        {
            new() { TipoDeDocumento = "notafiscal", NumeroDaNota = 102, NumeroDaParcela = 1 },
            new() { TipoDeDocumento = "notafiscal", NumeroDaNota = 104, NumeroDaParcela = 1 }
        });

        // Compares by reference with agrupado, not just by list length.
        boletos.Verify(x => x.SalvarBoletoAgrupado(It.Is<List<BoletoDeCobranca>>(b => b.Single() == agrupado), null), Times.Once);
    }
}
