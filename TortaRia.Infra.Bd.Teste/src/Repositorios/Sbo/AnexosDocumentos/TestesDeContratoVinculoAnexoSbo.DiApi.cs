using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public partial class TestesDeContratoVinculoAnexoSbo
{
    /// <summary>
    /// SAP object type of the document linked: a purchase invoice.
    /// </summary>
    private static class TipoDeDocumentoSbo
    {
        public const int Nota = 18;
    }

    /// <summary>
    /// Links the test attachment through the DI API repository over a simulated company: the
    /// document has no attachment yet (AttachmentEntry 0) and Add hands back CodigoDoAnexoCriado
    /// as the new key. The code is read back from the document.
    /// </summary>
    private int VincularViaDiApi()
    {
        var documento = new Mock<Documents>();
        documento.SetupProperty(x => x.AttachmentEntry, 0);
        documento.Setup(x => x.GetByKey(DocumentoIdDeTeste)).Returns(true);
        var anexos = new Mock<Attachments2>();
        anexos.Setup(x => x.Lines).Returns(new Mock<Attachments2_Lines>().Object);

        var company = new Mock<ICompany>();
        company.Setup(x => x.GetBusinessObject((BoObjectTypes)TipoDeDocumentoSbo.Nota)).Returns(documento.Object);
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oAttachments2)).Returns(anexos.Object);
        company.Setup(x => x.GetNewObjectKey()).Returns(CodigoDoAnexoCriado.ToString());

        var controleDeTransacao = new Mock<IControleDeTransacao>();
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);

        var todosDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosDiretorioAnexo.Setup(x => x.Obter()).Returns(new DiretorioAnexo { DiretorioDestinoAnexo = "" });

        var repositorio = new TodosOsAnexosSbo(
            _empresaDoSapConectada,
            controleDeTransacao.Object,
            new Mock<IUsuarioConectado>().Object,
            new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            todosDiretorioAnexo.Object,
            _mapeamentoCache);

        repositorio.VincularAnexoNota(ObterIdDoDocumentoNota(), ObterAnexoParaTeste());

        return documento.Object.AttachmentEntry;
    }
}
