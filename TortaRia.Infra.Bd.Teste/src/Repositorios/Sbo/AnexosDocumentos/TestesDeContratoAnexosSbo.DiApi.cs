/*
 * Adds the test attachment through the DI API repository wired to mocks and returns the code found
 * on it afterwards. The company mock hands out an attachment object whose Lines is a line mock,
 * and returns CodigoDoAnexoCriado's text as the new key; the transaction control returns itself
 * from Crie and the company from Company; the directory repository gives DiretorioDestinoFake. The
 * remaining dependencies are bare mocks, so they return defaults.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public partial class TestesDeContratoAnexosSbo
{
    /// <summary>
    /// Adds the test attachment through the DI API repository over a simulated company whose Add
    /// hands back CodigoDoAnexoCriado as the new key; the code is read back from the attachment.
    /// </summary>
    private int IncluirViaDiApi()
    {
        // The destination folder the directory repository reports to the repository.
        const string diretorioDestino = DiretorioDestinoFake;
        var linhasDeUmAnexo = new Mock<Attachments2_Lines>();
        var anexos = new Mock<Attachments2>();
        anexos.Setup(x => x.Lines).Returns(linhasDeUmAnexo.Object);

        var company = new Mock<ICompany>();
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oAttachments2)).Returns(anexos.Object);
        // GetNewObjectKey returns text, so the constant is converted with ToString.
        company.Setup(x => x.GetNewObjectKey()).Returns(CodigoDoAnexoCriado.ToString());

        var controleDeTransacao = new Mock<IControleDeTransacao>();
        // Crie returns the same mock, so calls made on the created control reach this setup.
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);

        var todosOsDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosOsDiretorioAnexo.Setup(x => x.Obter()).Returns(new DiretorioAnexo { DiretorioDestinoAnexo = diretorioDestino });

        var todosOsAnexosSbo = new TodosOsAnexosSbo(
            new Mock<IEmpresaDoSapConectada>().Object,
            controleDeTransacao.Object,
            new Mock<IUsuarioConectado>().Object,
            new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            todosOsDiretorioAnexo.Object,
            new MapeamentoCache());

        // The attachment from ObterAnexoParaTeste is kept in a variable so its code can be read
        // back after the add.
        var anexo = ObterAnexoParaTeste();
        // Adicionar receives a one-item list holding that attachment.
        todosOsAnexosSbo.Adicionar(new List<AnexoSbo> { anexo });
        // Read from the same object after the call, so it shows the code Adicionar left on it.
        return anexo.Codigo;
    }
}
