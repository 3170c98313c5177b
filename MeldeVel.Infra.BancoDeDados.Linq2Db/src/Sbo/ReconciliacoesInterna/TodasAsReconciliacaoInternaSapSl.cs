/*
 * Adds and cancels internal reconciliations of journal-entry lines through the Service Layer.
 * Incluir builds the reconciliation body from the domain object and its lines, using ObterLinha
 * for each row. It blocks on the post and writes the returned reconciliation number back onto the
 * object. Cancelar then sends that number to the cancel action, so Incluir must have run first.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;

/// <summary>
/// The internal reconciliations (OITR/ITR1) of journal-entry lines, added through the Service Layer
/// "InternalReconciliations" entity (one selected open transaction a line) and cancelled through
/// "InternalReconciliationsService_Cancel"; the number SAP gives is kept in Numero.
/// </summary>
public class TodasAsReconciliacaoInternaSapSl : ITodasAsReconciliacaoInternaSap
{
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodasAsReconciliacaoInternaSapSl(IServiceLayerApi serviceLayerApi)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    public int Incluir(ReconciliacaoInternaSap reconciliacaoInternaSap)
    {
        var reconciliacaoSl = new Dictionary<string, object>
        {
            ["ReconDate"] = reconciliacaoInternaSap.DataReconciliacao.ToString("yyyy-MM-dd"),
            ["CardOrAccount"] = reconciliacaoInternaSap.TipoEnum == TipoReconcilicaoInternaEnum.PorParceiro ? "coaCard" : "coaAccount",
            ["InternalReconciliationOpenTransRows"] = reconciliacaoInternaSap.Linhas.Select(linha => ObterLinha(reconciliacaoInternaSap, linha)).ToList()
        };
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("InternalReconciliations").PostAsync<ReconciliacaoInternaSl>(reconciliacaoSl);
        resultado.Wait();
        // The number is stored on the caller's object because Cancelar reads it from there.
        reconciliacaoInternaSap.Numero = resultado.Result.ReconciliationNo;
        return reconciliacaoInternaSap.Numero;
    }

    public void Cancelar(ReconciliacaoInternaSap reconciliacaoInternaSap)
    {
        // The anonymous object is serialised as the body, with ReconNum nested under
        // InternalReconciliationParams.
        var parametros = new { InternalReconciliationParams = new { ReconNum = reconciliacaoInternaSap.Numero } };
        _serviceLayerApi.ObterServiceLayer().Request("InternalReconciliationsService_Cancel").PostAsync(parametros).Wait();
    }

    /// <summary>
    /// The line carries the account (ShortName) only when the reconciliation names one.
    /// </summary>
    private static Dictionary<string, object> ObterLinha(ReconciliacaoInternaSap reconciliacao, ReconciliacaoInternaSapLinha linha)
    {
        var linhaSl = new Dictionary<string, object>
        {
            ["Selected"] = "tYES",
            ["TransId"] = linha.NumeroTransacao,
            ["TransRowId"] = linha.TrasacaoIdLinha,
            ["CreditOrDebit"] = linha.DebitoCreditoEnum == TipoDebitoCreditoEnum.Debito ? "codDebit"
                : linha.DebitoCreditoEnum == TipoDebitoCreditoEnum.Credito ? "codCredit" : "",
            ["ReconcileAmount"] = linha.ValorConciliacao
        };
        // The same ContaRazao goes on every line of the reconciliation, since it is taken from the
        // header.
        if (!string.IsNullOrEmpty(reconciliacao.ContaRazao))
            linhaSl["ShortName"] = reconciliacao.ContaRazao;
        return linhaSl;
    }

    private sealed class ReconciliacaoInternaSl
    {
        public int ReconciliationNo { get; set; }
    }
}
