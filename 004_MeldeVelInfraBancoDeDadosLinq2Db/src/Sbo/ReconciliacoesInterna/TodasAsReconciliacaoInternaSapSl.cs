using System.Linq;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;

/// <summary>
/// The internal reconciliations (OITR/ITR1) of journal-entry lines, added through the Service Layer
/// "InternalReconciliations" entity; the number SAP gives is returned and kept in Numero.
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
        var reconciliacaoSl = new
        {
            ReconDate = reconciliacaoInternaSap.DataReconciliacao.ToString("yyyy-MM-dd"),
            CardOrAccount = "coaAccount",
            InternalReconciliationOpenTransRows = reconciliacaoInternaSap.Linhas.Select(linha => new
            {
                Selected = "tYES",
                ShortName = reconciliacaoInternaSap.ContaRazao,
                TransId = linha.NumeroTransacao,
                TransRowId = linha.TrasacaoIdLinha,
                CreditOrDebit = linha.DebitoCreditoEnum == TipoDebitoCreditoEnum.Credito ? "codCredit" : "codDebit",
                ReconcileAmount = linha.ValorConciliacao
            }).ToList()
        };
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("InternalReconciliations").PostAsync<ReconciliacaoInternaSl>(reconciliacaoSl);
        resultado.Wait();
        reconciliacaoInternaSap.Numero = resultado.Result.ReconNum;
        return reconciliacaoInternaSap.Numero;
    }

    private sealed class ReconciliacaoInternaSl
    {
        public int ReconNum { get; set; }
    }
}
