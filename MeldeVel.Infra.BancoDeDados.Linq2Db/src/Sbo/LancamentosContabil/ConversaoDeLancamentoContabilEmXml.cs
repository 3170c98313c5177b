namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;

using System.Text;
using Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;

/// <summary>
/// Builds the XML of a journal entry (object 30) for the DI API: the header, the lines and the
/// cash-flow items of the lines, each field compared with the stored entry so only what changed is
/// written. An inclusion also sends the fixed defaults of the header and of each line.
/// </summary>
public class ConversaoDeLancamentoContabilEmXml
{
    private const int CodigoDoObjetoLancamentoContabil = 30;
    private const string Nao = "tNO";

    public string ObterXml(LancamentoContabil lancamentoSap, LancamentoContabil lancamentoDoBanco, bool ehAtualizacao)
    {
        // With no stored entry every field is compared against an empty one. On update the stored
        // number is cleared so the entry's own number is always sent.
        lancamentoDoBanco ??= new LancamentoContabil();
        if (ehAtualizacao)
            lancamentoDoBanco.TransacaoId = 0;

        // Lines are numbered by position where they carry no number of their own (a later line
        // with 0), so each line and its cash-flow item point at one Line_ID.
        var linhas = lancamentoSap.Linhas.OrderBy(l => l.TransacaoId).ThenBy(l => l.LinhaId).ToList();
        for (var indice = 1; indice < linhas.Count; indice++)
            if (linhas[indice].LinhaId == 0)
                linhas[indice].LinhaId = indice;

        return new StringBuilder()
            .AppendXmlBomFor(CodigoDoObjetoLancamentoContabil, bom =>
            {
                bom.AppendGroup("JournalEntries", lancamentos => lancamentos.AppendRow(row =>
                    AppendJournalEntry(row, lancamentoSap, lancamentoDoBanco, ehAtualizacao)));
                bom.AppendGroup("JournalEntries_Lines", grupo => linhas.ForEach(linha => grupo.AppendRow(row =>
                    AppendLine(row, linha, LinhaDoBanco(linha, lancamentoDoBanco), ehAtualizacao))));
                bom.AppendGroup("PrimaryFormItems", grupo => linhas.Where(l => l.ItemDeFormularioPadrao > 0).ToList()
                    .ForEach(linha => grupo.AppendRow(row => AppendCashFlowItem(row, linha, LinhaDoBanco(linha, lancamentoDoBanco)))));
            })
            .ToString();
    }

    private static LancamentoContabilLinha LinhaDoBanco(LancamentoContabilLinha linha, LancamentoContabil lancamentoDoBanco) =>
        lancamentoDoBanco.Linhas.FirstOrDefault(l => l.TransacaoId == linha.TransacaoId && l.LinhaId == linha.LinhaId)
        ?? new LancamentoContabilLinha();

    private static void AppendJournalEntry(StringBuilder row, LancamentoContabil sap, LancamentoContabil banco, bool ehAtualizacao)
    {
        row.Append("JdtNum", sap, banco, x => x.TransacaoId)
           .Append("ReferenceDate", sap, banco, x => x.DataReferencia)
           .Append("Memo", sap, banco, x => x.Historico)
           .Append("TaxDate", sap, banco, x => x.DataDocumento)
           .Append("DueDate", sap, banco, x => x.DataVencimento)
           .Append("ProjectCode", sap, banco, x => x.Projeto)
           .Append("Reference", sap, banco, x => x.Ref1Lancamento)
           .Append("TransactionCode", sap, banco, x => x.CodigoTransacao)
           .Append("AttachmentEntry", sap, banco, x => x.AnexoId)
           .Append("AutoVAT", Nao)
           .AppendUserFields(sap.CamposDeUsuario, banco.CamposDeUsuario);

        if (ehAtualizacao) return;

        row.Append("StampTax", Nao)
           .Append("UseAutoStorno", Nao)
           .Append("ReportEU", Nao)
           .Append("Report347", Nao)
           .Append("BlockDunningLetter", Nao)
           .Append("AutomaticWT", Nao)
           .Append("ECDPostingType", "edpt_Normal");
    }

    private static void AppendLine(StringBuilder row, LancamentoContabilLinha sap, LancamentoContabilLinha banco, bool ehAtualizacao)
    {
        row.Append("Line_ID", sap, banco, x => x.LinhaId, true)
           .Append("AccountCode", sap, banco, x => x.ContaContabil)
           .Append("ShortName", sap, banco, x => x.ParceiroCodigo)
           .Append("ContraAccount", sap, banco, x => x.ContaContrapartida)
           .Append("Debit", sap, banco, x => x.ValorDebito)
           .Append("Credit", sap, banco, x => x.ValorCredito)
           .Append("FCCurrency", sap, banco, x => x.Moeda)
           .Append("FCDebit", sap, banco, x => x.ValorDebitoEstrangeiro)
           .Append("FCCredit", sap, banco, x => x.ValorCreditoEstrangeiro)
           .Append("DueDate", sap, banco, x => x.DataVencimento)
           .Append("ReferenceDate1", sap, banco, x => x.DataReferencia)
           .Append("TaxDate", sap, banco, x => x.DataLancamento)
           .Append("LineMemo", sap, banco, x => x.Historico)
           .Append("ProjectCode", sap, banco, x => x.Projeto)
           .Append("BPLID", sap, banco, x => x.FilialId)
           .Append("CostingCode", sap, banco, x => x.CentroDeCusto)
           .Append("CostingCode2", sap, banco, x => x.CentroDeCusto2)
           .Append("CostingCode3", sap, banco, x => x.CentroDeCusto3)
           .Append("CostingCode4", sap, banco, x => x.CentroDeCusto4)
           .Append("CostingCode5", sap, banco, x => x.CentroDeCusto5)
           .Append("Reference1", sap, banco, x => x.Referencia1)
           .Append("Reference2", sap, banco, x => x.Referencia2)
           .Append("AdditionalReference", sap, banco, x => x.Referencia3)
           .AppendUserFields(sap.CamposDeUsuario ?? new Dictionary<string, object>(), banco.CamposDeUsuario ?? new Dictionary<string, object>());

        if (ehAtualizacao) return;

        row.Append("WTLiable", Nao)
           .Append("WTRow", Nao)
           .Append("PaymentBlock", Nao)
           .Append("VatLine", Nao)
           .Append("TaxPostAccount", "tpa_Default");
    }

    /// <summary>
    /// The line reference is always sent; the item only when it differs from the stored line's.
    /// </summary>
    private static void AppendCashFlowItem(StringBuilder row, LancamentoContabilLinha sap, LancamentoContabilLinha banco)
    {
        row.Append("JDTLineId", sap, banco, x => x.LinhaId, true)
           .Append("CashFlowLineItemID", sap, banco, x => x.ItemDeFormularioPadrao);
    }
}
