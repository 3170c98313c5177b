using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;

/// <summary>
/// The external reconciliations of SAP (OMTH) between a bank-statement line and a journal-entry
/// line: read from the company database, made through the Service Layer
/// "ExternalReconciliationsService_Reconcile" and cancelled through
/// "ExternalReconciliationsService_CancelReconciliation".
/// </summary>
public class TodasAsReconciliacaoExternaSapSl : Repositorio<ReconciliacaoExternaSap>, ITodasAsReconciliacaoExternaSap
{
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosOsSboExtratoBancario _todosOsSboExtratoBancario;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodasAsReconciliacaoExternaSapSl(IServiceLayerApi serviceLayerApi, ITodosOsSboExtratoBancario todosOsSboExtratoBancario,
        IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
        _todosOsSboExtratoBancario = todosOsSboExtratoBancario;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    public List<ReconciliacaoExternaSap> ObterPor(List<int> codigosDasReconciliacoes, List<string> contasContabeis)
    {
        return ExecutarComTabela(_empresaDoSapConectada.CompanyDb, tabela => tabela
            .Where(x => codigosDasReconciliacoes.Contains(x.ReconciliacaoId) && contasContabeis.Contains(x.ContaContabil))
            .ToList());
    }

    /// <summary>
    /// Reconciles the statement line with the journal-entry line and returns the reconciliation
    /// code that the statement line then carries (0 when the line is not found). A reconciliation
    /// by business partner names the statement by the partner's code, any other by the account.
    /// </summary>
    public int Incluir(ReconciliacaoExternaSap reconciliacaoExternaSap)
    {
        var linha = reconciliacaoExternaSap.Linha;
        var porParceiro = reconciliacaoExternaSap.TipoEnum == TipoReconcilicaoExternaEnum.Parceiro;
        var contaDoExtrato = porParceiro ? linha.ParceiroCodigo : linha.ContaContabil;
        var reconciliacaoSl = new
        {
            ExternalReconciliation = new
            {
                ReconciliationAccountType = porParceiro ? "rat_BusinessPartner" : "rat_GLAccount",
                ReconciliationBankStatementLines = new[] { new { BankStatementAccountCode = contaDoExtrato, Sequence = linha.SequenciaExtrato } },
                ReconciliationJournalEntryLines = new[] { new { TransactionNumber = linha.TransacaoId, LineNumber = linha.TransacaoLinhaId } }
            }
        };
        _serviceLayerApi.ObterServiceLayer().Request("ExternalReconciliationsService_Reconcile").PostAsync(reconciliacaoSl).Wait();

        var extrato = _todosOsSboExtratoBancario.ObterPor(linha.SequenciaExtrato, contaDoExtrato);
        return extrato?.ConciliacaoCodigo ?? 0;
    }

    public void Apagar(ReconciliacaoExternaSap reconciliacaoExternaSap)
    {
        var parametros = new
        {
            ExternalReconciliationParams = new
            {
                AccountCode = reconciliacaoExternaSap.ContaContabil,
                ReconciliationNo = reconciliacaoExternaSap.ReconciliacaoId
            }
        };
        _serviceLayerApi.ObterServiceLayer().Request("ExternalReconciliationsService_CancelReconciliation").PostAsync(parametros).Wait();
    }
}
