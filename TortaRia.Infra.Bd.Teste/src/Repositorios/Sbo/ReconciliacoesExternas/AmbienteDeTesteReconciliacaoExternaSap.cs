/*
 * Builds a chain of Moq mocks of the SAP DI API so that TodasAsReconciliacaoExternaSap can run
 * without a live company. Criar wires them outside in. The transaction control hands out the
 * company mock. The company's service yields the reconciliation service, whose data interface is
 * the reconciliation object, and each line collection on that object returns one line mock from
 * Add. The mocks stay exposed so a test can replace setups or verify calls after using Servico.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

using SAPbobsCOM;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using Moq;

/// <summary>
/// Holds the SDK mocks for the DI API variant, wired by Criar the way the repository reaches them:
/// transaction, company, reconciliation service, its data interfaces and the bank statement.
/// </summary>
internal sealed class AmbienteDeTesteReconciliacaoExternaSap
{
    public Mock<IControleDeTransacao> ControleDeTransacao { get; set; }
    public Mock<ICompany> Company { get; set; }
    public Mock<ExternalReconciliationsService> ServicoDeReconciliacao { get; set; }
    public Mock<ExternalReconciliation> Reconciliacao { get; set; }
    public Mock<ReconciliationBankStatementLine> LinhaDeExtrato { get; set; }
    public Mock<ReconciliationJournalEntryLine> LinhaContabil { get; set; }
    public Mock<BankPages> Extrato { get; set; }
    public TodasAsReconciliacaoExternaSap Servico { get; set; }

    /// <summary>
    /// The service gives no reconciliation number back (Reconcile answers null) and the statement
    /// finds every line, so a test sets BankMatch or Reconcile when it needs a number.
    /// </summary>
    public static AmbienteDeTesteReconciliacaoExternaSap Criar()
    {
        var linhaDeExtrato = new Mock<ReconciliationBankStatementLine>();
        // SetupAllProperties makes the properties keep whatever is assigned, so a test can read
        // back the values the repository wrote on the line.
        linhaDeExtrato.SetupAllProperties();
        var linhasDeExtrato = new Mock<ReconciliationBankStatementLines>();
        // Every Add returns this same line object, so if more than one statement line is added,
        // later values overwrite earlier ones here.
        linhasDeExtrato.Setup(x => x.Add()).Returns(linhaDeExtrato.Object);

        var linhaContabil = new Mock<ReconciliationJournalEntryLine>();
        linhaContabil.SetupAllProperties();
        var linhasContabeis = new Mock<ReconciliationJournalEntryLines>();
        linhasContabeis.Setup(x => x.Add()).Returns(linhaContabil.Object);

        var reconciliacao = new Mock<ExternalReconciliation>();
        // The two collection getters below are set up explicitly on top of this property tracking,
        // so the repository gets the mocked collections.
        reconciliacao.SetupAllProperties();
        reconciliacao.Setup(x => x.ReconciliationBankStatementLines).Returns(linhasDeExtrato.Object);
        reconciliacao.Setup(x => x.ReconciliationJournalEntryLines).Returns(linhasContabeis.Object);

        var servicoDeReconciliacao = new Mock<ExternalReconciliationsService>();
        servicoDeReconciliacao
            .Setup(x => x.GetDataInterface(ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliation))
            .Returns(reconciliacao.Object);

        var servicoDaEmpresa = new Mock<CompanyService>();
        servicoDaEmpresa
            .Setup(x => x.GetBusinessService(ServiceTypes.ExternalReconciliationsService))
            .Returns(servicoDeReconciliacao.Object);

        var extrato = new Mock<BankPages>();
        // Any account and sequence are reported as found, so a test wanting a missing statement
        // must override this setup.
        extrato.Setup(x => x.GetByKey(It.IsAny<string>(), It.IsAny<int>())).Returns(true);

        var company = new Mock<ICompany>();
        company.Setup(x => x.GetCompanyService()).Returns(servicoDaEmpresa.Object);
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oBankPages)).Returns(extrato.Object);

        var controleDeTransacao = new Mock<IControleDeTransacao>();
        // Crie hands back the mock itself, so setups and verifications on ControleDeTransacao also
        // cover the object the repository creates.
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);

        // Servico shares controleDeTransacao. Its company and user mocks need no setup because
        // Company matches any arguments.
        return new AmbienteDeTesteReconciliacaoExternaSap
        {
            ControleDeTransacao = controleDeTransacao,
            Company = company,
            ServicoDeReconciliacao = servicoDeReconciliacao,
            Reconciliacao = reconciliacao,
            LinhaDeExtrato = linhaDeExtrato,
            LinhaContabil = linhaContabil,
            Extrato = extrato,
            Servico = new TodasAsReconciliacaoExternaSap(controleDeTransacao.Object,
                new Mock<IEmpresaDoSapConectada>().Object, new Mock<IUsuarioConectado>().Object, new MapeamentoCache())
        };
    }
}
