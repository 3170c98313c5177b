using System;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;

/// <summary>
/// The internal reconciliations (OITR/ITR1) of journal-entry lines, made through the DI API
/// "InternalReconciliationsService": the open transactions of the account (or of the partner) are
/// read, the rows of the reconciliation's lines are selected with their amounts and added; the
/// number SAP gives is kept in Numero.
/// </summary>
public class TodasAsReconciliacaoInternaSap : ITodasAsReconciliacaoInternaSap
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodasAsReconciliacaoInternaSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    public int Incluir(ReconciliacaoInternaSap reconciliacaoInternaSap)
    {
        using var transacao = _controleDeTransacao.Crie();
        var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var servico = ObterServico(company);

        var parametros = (InternalReconciliationOpenTransParams)servico.GetDataInterface(
            InternalReconciliationsServiceDataInterfaces.irsInternalReconciliationOpenTransParams);
        parametros.ReconDate = reconciliacaoInternaSap.DataReconciliacao;
        // As in the Service Layer form, ContaRazao names the partner of a reconciliation by partner
        // and the account of any other.
        if (reconciliacaoInternaSap.TipoEnum == TipoReconcilicaoInternaEnum.PorParceiro)
        {
            parametros.CardOrAccount = CardOrAccountEnum.coaCard;
            parametros.InternalReconciliationBPs.Add().BPCode = reconciliacaoInternaSap.ContaRazao;
        }
        else
        {
            parametros.CardOrAccount = CardOrAccountEnum.coaAccount;
            parametros.AccountNo = reconciliacaoInternaSap.ContaRazao;
        }

        // A reconciliation without a branch names the partner by the branch code (0).
        if (reconciliacaoInternaSap.FilialId == 0)
            parametros.InternalReconciliationBPs.Add().BPCode = reconciliacaoInternaSap.FilialId.ToString();

        // Each line of the reconciliation is written, in its order, on the open rows taken from the
        // last one downward; the rows not reached stay unselected.
        var transacoesEmAberto = servico.GetOpenTransactions(parametros);
        var linhasEmAberto = transacoesEmAberto.InternalReconciliationOpenTransRows;
        var indice = linhasEmAberto.Count;
        foreach (var linha in reconciliacaoInternaSap.Linhas)
        {
            var linhaEmAberto = linhasEmAberto.Item(--indice);
            linhaEmAberto.Selected = BoYesNoEnum.tYES;
            linhaEmAberto.TransId = linha.NumeroTransacao;
            linhaEmAberto.TransRowId = linha.TrasacaoIdLinha;
            linhaEmAberto.ReconcileAmount = linha.ValorConciliacao;
        }

        var parametrosDaReconciliacao = servico.Add(transacoesEmAberto);
        if (parametrosDaReconciliacao == null)
            throw new Exception($"Erro na recociliação Interna [{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}]");

        reconciliacaoInternaSap.Numero = parametrosDaReconciliacao.ReconNum;
        transacao.Complete();
        return reconciliacaoInternaSap.Numero;
    }

    public void Cancelar(ReconciliacaoInternaSap reconciliacaoInternaSap)
    {
        using var transacao = _controleDeTransacao.Crie();
        var servico = ObterServico(transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado));
        var parametros = (InternalReconciliationParams)servico.GetDataInterface(
            InternalReconciliationsServiceDataInterfaces.irsInternalReconciliationParams);
        parametros.ReconNum = reconciliacaoInternaSap.Numero;
        servico.Cancel(parametros);
        transacao.Complete();
    }

    private static InternalReconciliationsService ObterServico(ICompany company)
    {
        return (InternalReconciliationsService)company.GetCompanyService()
            .GetBusinessService(ServiceTypes.InternalReconciliationsService);
    }
}
