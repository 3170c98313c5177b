/*
 * Moves payment slips between statuses by posting one transaction to the Service Layer. Only when
 * the target status is paid and the contract restricts the project or processes returns
 * individually does it then edit the journal entry that transaction produced. The journal lookup
 * needs the number the post returns, so the post is awaited first. The order of the paid accounts
 * both lists the slips sent and pairs each account with a journal line.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;

/// <summary>
/// The slip transactions of TodasAsTransacoesDeStatusDeBaixa through the Service Layer
/// "BillOfExchangeTransactions" entity; the journal entry of a paid transaction is read and
/// updated through the journal-entry repository. The chart of accounts and the version are
/// taken by the constructor the programs register; nothing here reads them.
/// </summary>
public class TodasAsTransacoesDeStatusDeBaixaSl : ITodasAsTransacoesDeStatusDeBaixa
{
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodasAsParcelas _todasAsParcelas;
    private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;

    public TodasAsTransacoesDeStatusDeBaixaSl(IServiceLayerApi serviceLayerApi, ITodasAsParcelas todasAsParcelas,
        ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, ITodasAsContaContabilDoSap todasAsContaContabilDoSap,
        ITodosSboVersion todosSboVersion)
    {
        _serviceLayerApi = serviceLayerApi;
        _todasAsParcelas = todasAsParcelas;
        _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
    }

    /// <summary>
    /// Returns the slip transaction's key; when the paid transaction's journal entry is not found,
    /// the transaction's number.
    /// </summary>
    public int AtualizarStatus(TransacaoDeStatusDeBaixa transacao)
    {
        var de = TodasAsTransacoesDeStatusDeBaixa.ObterStatusDeOrigem(transacao.StatusDeOrigem);
        var para = TodasAsTransacoesDeStatusDeBaixa.ObterStatusDeDestino(transacao.StatusDeDestino);
        // Each paid account becomes one line carrying only its slip code, in the accounts' order.
        var transacaoSl = new Dictionary<string, object>
        {
            ["StatusFrom"] = de.ToString(),
            ["StatusTo"] = para.ToString(),
            ["BillOfExchangeTransactionLines"] = transacao.ContasAPagas.Select(c => new { BillOfExchangeNo = c.CodigoDoBoleto }).ToList()
        };
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("BillOfExchangeTransactions").PostAsync<TransacaoSl>(transacaoSl);
        // Blocks until the post ends; a failed post surfaces here as an AggregateException, before
        // the journal is touched.
        resultado.Wait();

        var contrato = transacao.Contrato;
        // Example: moving to paid with both contract flags off returns the key here; with either
        // flag on, the journal entry is edited.
        if (para != BoBOTToStatus.btts_Paid || !(contrato.RestringirProjeto || contrato.ProcessarBaixaIndividualRetorno))
            return resultado.Result.BoeKey;

        // Looked up by the transaction's Number, not by its BoeKey.
        var lancamentoDoBanco = _todosOsLancamentoContabilDoSap.ObterPor(resultado.Result.Number);
        if (lancamentoDoBanco == null)
            return resultado.Result.Number;

        var lancamento = lancamentoDoBanco.Copy2();
        if (contrato.RestringirProjeto)
        {
            lancamento.Projeto = contrato.Projeto;
            lancamento.Linhas.ForEach(l => l.Projeto = contrato.Projeto);
        }

        if (contrato.ProcessarBaixaIndividualRetorno)
            for (var i = 0; i < transacao.ContasAPagas.Count && i < lancamento.Linhas.Count; i++)
                lancamento.Linhas[i].Historico = TodasAsTransacoesDeStatusDeBaixa.ObterHistorico(transacao.ContasAPagas[i],
                    TodasAsTransacoesDeStatusDeBaixa.ObterParcelas(_todasAsParcelas, transacao.ContasAPagas[i]));

        // The edited value from Copy2 goes first, the entry as read second.
        _todosOsLancamentoContabilDoSap.Atualizar(lancamento, lancamentoDoBanco);
        return resultado.Result.BoeKey;
    }

    private sealed class TransacaoSl
    {
        public int Number { get; set; }

        public int BoeKey { get; set; }
    }
}
