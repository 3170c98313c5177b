/*
 * Reads, makes and cancels SAP external reconciliations between one bank-statement line and one
 * journal-entry line. Reads go through the linq2db base to the connected company's database.
 * Incluir and Apagar open a transaction from the transaction control and take the DI API company
 * from it for the connected company and user. They get the reconciliation service from that
 * company and call Complete only after the service call has returned, so a call that throws skips
 * Complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;

/// <summary>
/// The external reconciliations of SAP (OMTH) between a bank-statement line and a journal-entry
/// line: read from the company database, made and cancelled through the DI API
/// "ExternalReconciliationsService".
/// </summary>
public class TodasAsReconciliacaoExternaSap : Repositorio<ReconciliacaoExternaSap>, ITodasAsReconciliacaoExternaSap
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodasAsReconciliacaoExternaSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    /// <summary>
    /// A row must match both lists at once, so an empty list on either side returns no rows.
    /// </summary>
    public List<ReconciliacaoExternaSap> ObterPor(List<int> codigosDasReconciliacoes, List<string> contasContabeis)
    {
        return ExecutarComTabela(_empresaDoSapConectada.CompanyDb, tabela => tabela
            .Where(x => codigosDasReconciliacoes.Contains(x.ReconciliacaoId) && contasContabeis.Contains(x.ContaContabil))
            .ToList());
    }

    /// <summary>
    /// Reconciles the statement line with the journal-entry line and returns the reconciliation
    /// number (0 when there is no line). Where SAP gives no number back, the number is the
    /// BankMatch of the statement line (0 when the line is not found). A reconciliation by business partner names the statement
    /// by the partner's code, any other by the account.
    /// </summary>
    public int Incluir(ReconciliacaoExternaSap reconciliacaoExternaSap)
    {
        var linha = reconciliacaoExternaSap.Linha;
        // A missing line returns before any transaction is opened, so nothing is sent to SAP.
        if (linha == null)
            return 0;

        var porParceiro = reconciliacaoExternaSap.TipoEnum == TipoReconcilicaoExternaEnum.Parceiro;
        // The same value names the statement line sent to SAP and the key of the BankPages lookup
        // below, so both point at the same statement line.
        var contaDoExtrato = porParceiro ? linha.ParceiroCodigo : linha.ContaContabil;

        using var transacao = _controleDeTransacao.Crie();
        var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var servico = ObterServico(company);

        var reconciliacao = (ExternalReconciliation)servico.GetDataInterface(ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliation);
        reconciliacao.ReconciliationAccountType = porParceiro
            ? ReconciliationAccountTypeEnum.rat_BusinessPartner
            : ReconciliationAccountTypeEnum.rat_GLAccount;
        // Exactly one statement line and one journal-entry line are added, so each call pairs a
        // single line of each.
        var linhaDoExtrato = reconciliacao.ReconciliationBankStatementLines.Add();
        linhaDoExtrato.BankStatementAccountCode = contaDoExtrato;
        linhaDoExtrato.Sequence = linha.SequenciaExtrato;
        var linhaContabil = reconciliacao.ReconciliationJournalEntryLines.Add();
        linhaContabil.TransactionNumber = linha.TransacaoId;
        linhaContabil.LineNumber = linha.TransacaoLinhaId;

        // The null-conditional makes a null result from Reconcile count as 0, so it also goes to
        // the statement lookup.
        var numero = servico.Reconcile(reconciliacao)?.ReconciliationNo ?? 0;
        if (numero == 0)
        {
            if (company.GetBusinessObject(BoObjectTypes.oBankPages) is not BankPages extrato)
                throw new Exception("Não foi possivel criar uma instancia do extrato bancário do SAP");
            // The statement page is keyed by account (or partner code) and sequence; if GetByKey
            // finds no page, 0 is returned.
            numero = extrato.GetByKey(contaDoExtrato, linha.SequenciaExtrato) ? extrato.BankMatch : 0;
        }

        // This is reached only after Reconcile and the lookup have succeeded; the exception above
        // skips it.
        transacao.Complete();
        return numero;
    }

    public void Apagar(ReconciliacaoExternaSap reconciliacaoExternaSap)
    {
        using var transacao = _controleDeTransacao.Crie();
        var servico = ObterServico(transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado));
        var parametros = (ExternalReconciliationParams)servico.GetDataInterface(ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliationParams);
        // The cancel names the reconciliation by ContaContabil and number, whatever TipoEnum
        // holds.
        parametros.AccountCode = reconciliacaoExternaSap.ContaContabil;
        parametros.ReconciliationNo = reconciliacaoExternaSap.ReconciliacaoId;
        servico.CancelReconciliation(parametros);
        transacao.Complete();
    }

    private static ExternalReconciliationsService ObterServico(ICompany company)
    {
        // The service comes from the company that the caller's transaction handed out, so every
        // call gets it anew.
        return (ExternalReconciliationsService)company.GetCompanyService()
            .GetBusinessService(ServiceTypes.ExternalReconciliationsService);
    }
}
