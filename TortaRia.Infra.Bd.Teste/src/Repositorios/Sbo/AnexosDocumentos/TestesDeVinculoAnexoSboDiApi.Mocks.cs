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

public partial class TestesDeVinculoAnexoSboDiApi
{
    /// <summary>
    /// The SAP object types the links are made to: a purchase invoice, a journal entry and a vendor
    /// payment.
    /// </summary>
    private enum TipoDoDocumento
    {
        /// <summary>
        /// Cast to BoObjectTypes when passed to GetBusinessObject, so these values must stay equal
        /// to the SAP object type codes.
        /// </summary>
        Nota = 18,
        Lcm = 30,
        ContaAPagar = 46
    }

    /// <summary>
    /// The DI API repository over a simulated company. Its queries find no row unless a test sets
    /// one, Add and Update succeed and a new attachment gets NovoAnexoIdCriado; the payment reads
    /// back as XML without an attachment.
    /// </summary>
    private static (TodosOsAnexosSbo, MocksDeAnexoSbo, Mock<IControleDeTransacao>) ObterRepositorioComMocks(bool ehSap10OuSuperior,
        ITodosOsLancamentoContabilDoSap? todosOsLancamentoContabilDoSap = null, ITodosOsContaPagarDoSap? todosOsContaPagarDoSap = null)
    {
        // Every mock is created before any setup so PrepararAnexos and the lines below configure
        // the same instances the test later inspects.
        var mocks = new MocksDeAnexoSbo { Company = new(), Anexos = new(), Linha = new(), ContaAPagar = new() };
        PrepararAnexos(mocks.Company, mocks.Anexos, mocks.Linha);
        mocks.ContaAPagar.Setup(x => x.GetAsXML()).Returns(XmlDaContaAPagarSemAnexo);
        // A mock browser keeps the repository's calls through Browser from landing on null, which
        // a loose mock would otherwise return.
        mocks.ContaAPagar.Setup(x => x.Browser).Returns(new Mock<DataBrowser>().Object);
        mocks.ContaAPagar.Setup(x => x.Update()).Returns(CodigoDeSucessoDoSap);
        mocks.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oVendorPayments)).Returns(mocks.ContaAPagar.Object);

        var todosSboVersion = new Mock<ITodosSboVersion>();
        todosSboVersion.Setup(x => x.EhSap10OuSuperior()).Returns(ehSap10OuSuperior);
        // The control only hands out company.Object, so setups added to mocks.Company after this
        // line still reach the repository.
        var controleDeTransacao = ObterControleDeTransacao(mocks.Company);

        // Null arguments become fresh loose mocks whose members return defaults, so only tests
        // that care about payables or journal entries pass their own.
        var repositorio = ObterRepositorio(controleDeTransacao, todosSboVersion.Object,
            todosOsContaPagarDoSap ?? new Mock<ITodosOsContaPagarDoSap>().Object,
            todosOsLancamentoContabilDoSap ?? new Mock<ITodosOsLancamentoContabilDoSap>().Object);
        return (repositorio, mocks, controleDeTransacao);
    }

    /// <summary>
    /// The same company for a sales or purchase document: GetBusinessObject of the note's type
    /// hands out Documento.
    /// </summary>
    private static (TodosOsAnexosSbo, MocksDeAnexoSboNota, Mock<IControleDeTransacao>) ObterRepositorioComMocksParaNota()
    {
        var mocks = new MocksDeAnexoSboNota { Company = new(), Anexos = new(), Linha = new(), Documento = new() };
        PrepararAnexos(mocks.Company, mocks.Anexos, mocks.Linha);
        mocks.Documento.Setup(x => x.Update()).Returns(CodigoDeSucessoDoSap);
        // Only the note type is wired here; asking for any other document type returns null.
        mocks.Company.Setup(x => x.GetBusinessObject((BoObjectTypes)TipoDoDocumento.Nota)).Returns(mocks.Documento.Object);
        var controleDeTransacao = ObterControleDeTransacao(mocks.Company);

        var repositorio = ObterRepositorio(controleDeTransacao, new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object, new Mock<ITodosOsLancamentoContabilDoSap>().Object);
        return (repositorio, mocks, controleDeTransacao);
    }

    private static void PrepararAnexos(Mock<ICompany> company, Mock<Attachments2> anexos, Mock<Attachments2_Lines> linha)
    {
        anexos.Setup(x => x.Lines).Returns(linha.Object);
        anexos.Setup(x => x.Add()).Returns(CodigoDeSucessoDoSap);
        anexos.Setup(x => x.Update()).Returns(CodigoDeSucessoDoSap);
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oAttachments2)).Returns(anexos.Object);
        // Every query shares this recordset; a test wanting rows sets BoRecordset again, and Moq
        // then answers with the later setup.
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(ObterRecordSetVazio().Object);
        // The key comes back as a string, as the DI API returns it, so the repository must parse
        // it to reach NovoAnexoIdCriado.
        company.Setup(x => x.GetNewObjectKey()).Returns(NovoAnexoIdCriado.ToString());
    }

    /// <summary>
    /// Crie hands back the same control, so the repository's transactions and the test's
    /// verifications (RollBack) meet on one mock.
    /// </summary>
    private static Mock<IControleDeTransacao> ObterControleDeTransacao(Mock<ICompany> company)
    {
        var controleDeTransacao = new Mock<IControleDeTransacao>();
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        // Any company and user match, so the unconfigured IEmpresaDoSapConectada mock in
        // ObterRepositorio still reaches this company.
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);
        return controleDeTransacao;
    }

    private static TodosOsAnexosSbo ObterRepositorio(Mock<IControleDeTransacao> controleDeTransacao, ITodosSboVersion todosSboVersion,
        ITodosOsContaPagarDoSap todosOsContaPagarDoSap, ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap)
    {
        var todosOsDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosOsDiretorioAnexo.Setup(x => x.Obter()).Returns(new DiretorioAnexo { DiretorioDestinoAnexo = DiretorioDestinoDeTeste });

        // Each repository gets its own MapeamentoCache instance.
        return new TodosOsAnexosSbo(
            new Mock<IEmpresaDoSapConectada>().Object,
            controleDeTransacao.Object,
            new Mock<IUsuarioConectado>().Object,
            todosSboVersion,
            todosOsContaPagarDoSap,
            todosOsLancamentoContabilDoSap,
            todosOsDiretorioAnexo.Object,
            new MapeamentoCache());
    }

    /// <summary>
    /// A query result of one row with a single field; MoveNext reaches its end.
    /// </summary>
    private static Mock<Recordset> ObterRecordSetComUmaLinha(string nomeDoCampo, object valor)
    {
        var chegouAoFim = false;
        var campo = new Mock<Field>();
        campo.Setup(x => x.Name).Returns(nomeDoCampo);
        campo.Setup(x => x.Value).Returns(valor);
        var campos = new Mock<Fields>();
        campos.Setup(x => x.Count).Returns(QuantidadeDeUmCampo);
        // Only this index is set up; reading any other field position returns the loose mock's
        // null.
        campos.Setup(x => x.Item(IndiceZeroParaLeituraDoXml)).Returns(campo.Object);

        var recordset = new Mock<Recordset>();
        recordset.Setup(x => x.Fields).Returns(campos.Object);
        // EoF reads the flag through a lambda on each call: false before MoveNext, true after it,
        // so a read loop sees the row exactly once.
        recordset.Setup(x => x.EoF).Returns(() => chegouAoFim);
        recordset.Setup(x => x.MoveNext()).Callback(() => chegouAoFim = true);
        return recordset;
    }
}
