/*
 * Builds the simulated company for the slip-status transaction tests. CriarAmbiente makes one mock
 * per object, wires them so the service reaches each one through the transaction control, and
 * returns the Ambiente holding both the mocks and the service. Tests can then add setups or
 * verifications on the same mocks the service uses.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public partial class TesteTodasAsTransacoesDeStatusDeBaixa
{
    /// <summary>
    /// A simulated company: the slip transaction and its lines, and the journal entry it creates
    /// (found by ChaveDaTransacaoCriada, with one line), each a mock that Add and Update accept.
    /// </summary>
    private static Ambiente CriarAmbiente()
    {
        // Every mock starts with no setups; TodasAsParcelas, ChartOfAccounts and PrimaryFormItems
        // get none here, so any behaviour they need is arranged by each test.
        var ambiente = new Ambiente
        {
            ControleDeTransacao = new(),
            Company = new(),
            BoeTransaction = new(),
            Lines = new(),
            JournalEntries = new(),
            JournalEntriesLines = new(),
            TodasAsParcelas = new(),
            ChartOfAccounts = new(),
            PrimaryFormItems = new()
        };

        // Crie returns the same mock, so everything the service does on the created control is
        // recorded on ambiente.ControleDeTransacao.
        ambiente.ControleDeTransacao.Setup(x => x.Crie()).Returns(ambiente.ControleDeTransacao.Object);
        ambiente.ControleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(ambiente.Company.Object);
        // Each business-object type gets its own mock: the slip transactions object here, the
        // journal entries object on the next line.
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oBillOfExchangeTransactions)).Returns(ambiente.BoeTransaction.Object);
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oJournalEntries)).Returns(ambiente.JournalEntries.Object);
        // The new key is returned as ChaveDaTransacaoCriadaTexto, while GetByKey is set up only
        // for ChaveDaTransacaoCriada; the journal entry is found only when the two name the same
        // key, and any other key returns false.
        ambiente.Company.Setup(x => x.GetNewObjectKey()).Returns(ChaveDaTransacaoCriadaTexto);
        ambiente.BoeTransaction.Setup(x => x.Lines).Returns(ambiente.Lines.Object);
        ambiente.JournalEntries.Setup(x => x.GetByKey(ChaveDaTransacaoCriada)).Returns(true);
        ambiente.JournalEntries.Setup(x => x.Lines).Returns(ambiente.JournalEntriesLines.Object);
        // Count 1 gives the journal entry a single line.
        ambiente.JournalEntriesLines.Setup(x => x.Count).Returns(1);

        // The service gets only the transaction control and the parcels mock; every company object
        // reaches it through the control.
        ambiente.Servico = new TodasAsTransacoesDeStatusDeBaixa(ambiente.ControleDeTransacao.Object, ambiente.TodasAsParcelas.Object);
        return ambiente;
    }
}
