namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

using SAPbobsCOM;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using Moq;

/// <summary>
/// Holds the SDK mocks for the DI API variant; the caller creates and wires them, and this type
/// only groups them.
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
}
