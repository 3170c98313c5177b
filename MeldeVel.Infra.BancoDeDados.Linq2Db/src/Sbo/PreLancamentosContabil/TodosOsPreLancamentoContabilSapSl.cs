/*
 * Overrides only Incluir. It builds the draft as a JSON JournalVoucher with a JournalEntry and its
 * JournalEntryLines, and posts it to the Service Layer JournalVouchersService_Add action. Reads
 * and the batch lookup come from the base class, so after posting, the batch is found with the
 * same open-status query on the first line.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;

/// <summary>
/// Service Layer form of TodosOsPreLancamentoContabilSap: reads through linq2db like its sibling and
/// creates the draft through "JournalVouchersService_Add".
/// </summary>
public class TodosOsPreLancamentoContabilSapSl : TodosOsPreLancamentoContabilSap
{
    /// <summary>
    /// Redeclared here because the base class keeps its copy private.
    /// </summary>
    private const string StatusAberto = "O";
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodosOsPreLancamentoContabilSapSl(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
        IUsuarioConectado usuarioConectado, IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache)
        : base(empresaDoSapConectada, controleDeTransacao, usuarioConectado, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    /// <summary>
    /// Posts the draft and returns the highest open batch holding its first line, or 0 when none
    /// is found (a draft with no lines is posted all the same).
    /// </summary>
    public override int Incluir(Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil preLancamentoContabil)
    {
        var lancamento = new JsonObject();
        lancamento.AddNew("Reference", preLancamentoContabil, x => x.Referencia);
        lancamento.AddNew("DueDate", preLancamentoContabil, x => x.DataVencimento);
        lancamento.AddNew("TaxDate", preLancamentoContabil, x => x.DataLancamento);
        lancamento.AddNew("ReferenceDate", preLancamentoContabil, x => x.DataReferencia);
        lancamento.AddNew("VatDate", preLancamentoContabil, x => x.DataReferencia);
        lancamento.AddNew("Memo", preLancamentoContabil, x => x.Historico);
        lancamento.AddNew("Reference3", preLancamentoContabil, x => x.Ref3Lancamento);
        lancamento.AddNew("ProjectCode", preLancamentoContabil, x => x.Projeto);

        var linhas = new JsonArray();
        foreach (var linha in preLancamentoContabil.Linhas)
        {
            var jsonLinha = new JsonObject();
            jsonLinha.AddNew("AccountCode", linha, x => x.ContaContabil);
            jsonLinha.AddNew("Reference1", linha, x => x.Referencia);
            jsonLinha.AddNew("LineMemo", linha, x => x.Historico);
            // Debit and Credit are always written, zeros included, as doubles.
            jsonLinha["Debit"] = (double)linha.ValorDebito;
            jsonLinha["Credit"] = (double)linha.ValorCredito;
            jsonLinha.AddNew("ReferenceDate1", linha, x => x.DataReferencia);
            jsonLinha.AddNew("ReferenceDate2", linha, x => x.DataReferencia);
            jsonLinha.AddNew("VatDate", linha, x => x.DataReferencia);
            jsonLinha.AddNew("DueDate", linha, x => x.DataVencimento);
            jsonLinha.AddNew("TaxDate", linha, x => x.DataLancamento);
            jsonLinha.AddNew("BPLID", linha, x => x.FilialId);
            jsonLinha.AddNew("ProjectCode", linha, x => x.Projeto);
            jsonLinha.AddNew("CostingCode", linha, x => x.CentroDeCusto);
            jsonLinha.AddNew("CostingCode2", linha, x => x.CentroDeCusto2);
            jsonLinha.AddNew("CostingCode3", linha, x => x.CentroDeCusto3);
            jsonLinha.AddNew("CostingCode4", linha, x => x.CentroDeCusto4);
            jsonLinha.AddNew("CostingCode5", linha, x => x.CentroDeCusto5);
            linhas.Add(jsonLinha);
        }

        lancamento["JournalEntryLines"] = linhas;
        // The body nests the entry as JournalVoucher, then JournalEntry, then the fields and
        // lines.
        var json = new JsonObject { ["JournalVoucher"] = new JsonObject { ["JournalEntry"] = lancamento } };

        // The post blocks, and a failure is thrown from Wait before any lookup.
        _serviceLayerApi.ObterServiceLayer().Request("JournalVouchersService_Add").PostAsync(json).Wait();

        // A draft with no lines has already been posted by this point, and only the lookup is
        // skipped.
        var primeiraLinha = preLancamentoContabil.Linhas.FirstOrDefault();
        if (primeiraLinha == null)
            return 0;

        // The line's Referencia3 is passed as it is, with no fall-back to the header's Ref3 as the
        // base class uses.
        var lotes = ObterPor(primeiraLinha.ContaContabil, primeiraLinha.Referencia, primeiraLinha.Referencia3, StatusAberto);
        return lotes.Any() ? lotes.Max(l => l.NumeroLote) : 0;
    }
}
