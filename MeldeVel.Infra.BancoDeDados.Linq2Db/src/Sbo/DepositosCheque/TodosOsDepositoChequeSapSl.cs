using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;

/// <summary>
/// The open received cheques of SAP, read from the company database as in TodosOsDepositoChequeSap,
/// deposited through the Service Layer "Deposits" entity (one deposit of cheques for the list, in
/// the bank account of the first) and cancelled through its "CancelDeposit" action.
/// </summary>
public class TodosOsDepositoChequeSapSl : TodosOsDepositoChequeSap
{
    private const int LimiteDoHistoricoNoSap10 = 254;
    private const int LimiteDoHistoricoAnteriorAoSap10 = 50;

    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosSboVersion _todosSboVersion;

    public TodosOsDepositoChequeSapSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IServiceLayerApi serviceLayerApi,
        ITodosSboVersion todosSboVersion, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, empresaLogada, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
        _todosSboVersion = todosSboVersion;
    }

    /// <summary>
    /// Deposits the cheques and gives each the number (AbsEntry) of the deposit made. The remark is
    /// cut to the length the SAP version keeps; the branch is sent only when the first cheque has one.
    /// </summary>
    public int Depositar(List<DepositoChequeSap> cheques)
    {
        if (cheques == null || !cheques.Any())
            throw new Exception("Nenhum chque foi informado para o depósito");

        var primeiro = cheques.First();
        var limiteDoHistorico = _todosSboVersion.EhSap10OuSuperior() ? LimiteDoHistoricoNoSap10 : LimiteDoHistoricoAnteriorAoSap10;
        var historico = primeiro.Observacao ?? string.Empty;
        var deposito = new Dictionary<string, object>
        {
            ["DepositType"] = "dtChecks",
            ["DepositAccountType"] = "datBankAccount",
            ["DepositAccount"] = primeiro.ContaContabilBanco,
            ["VoucherAccount"] = primeiro.ContaContabilBanco,
            ["CommissionAccount"] = primeiro.ContaContabil,
            ["DepositDate"] = primeiro.DataDeposito.ToString("yyyy-MM-dd"),
            ["CommissionDate"] = primeiro.DataDeposito.ToString("yyyy-MM-dd"),
            ["JournalRemarks"] = historico.Length > limiteDoHistorico ? historico.Substring(0, limiteDoHistorico) : historico,
            ["CheckLines"] = cheques.Select(cheque => new { CheckKey = cheque.Codigo }).ToList()
        };
        if (primeiro.FilialId > 0)
            deposito["BPLID"] = primeiro.FilialId;

        var resultado = _serviceLayerApi.ObterServiceLayer().Request("Deposits").PostAsync<DepositoSl>(deposito);
        resultado.Wait();
        foreach (var cheque in cheques)
            cheque.DepositoId = resultado.Result.AbsEntry;
        return resultado.Result.AbsEntry;
    }

    public void Cancelar(DepositoChequeSap cheque)
    {
        _serviceLayerApi.ObterServiceLayer().Request($"Deposits({cheque.DepositoId})/CancelDeposit").PostAsync().Wait();
    }

    private sealed class DepositoSl
    {
        public int AbsEntry { get; set; }
    }
}
