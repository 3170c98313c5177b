namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;

using Dominio.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;
using System.Linq;
using System.Text;

/// <summary>
/// Builds the XML of an A/R invoice (object 13) that the DI API reads: the header, its lines, tax
/// extension, instalments, additional expenses and referenced documents, each row paired with its
/// stored counterpart so that only the fields that differ are written.
/// </summary>
public class ConversaoDeNotaFiscalSapEmXml
{
    private const int NotaFiscalDeSaida = 13;
    private const int TipoDeNotaItens = 0;
    private const string TipoDeImportacaoOuExportacao = "et_IpmortsOrExports";

    public string ObterXml(NotaFiscalSap notaFiscal, NotaFiscalSap notaFiscalDoBanco = null)
    {
        // With no stored version every field is compared against an empty invoice, so the whole
        // invoice is treated as new.
        notaFiscalDoBanco = notaFiscalDoBanco ?? new NotaFiscalSap();

        return new StringBuilder()
            .AppendXmlBomFor(NotaFiscalDeSaida, bo =>
            {
                bo.AppendGroup("Documents", documentos => documentos.AppendRow(row => AppendDocumento(row, notaFiscal, notaFiscalDoBanco)));
                bo.AppendGroup("Document_Lines", linhas => AppendLinhas(linhas, notaFiscal, notaFiscalDoBanco));
                bo.AppendGroup("Document_TaxExtension", extensao => extensao.AppendRow(row => AppendExtensaoFiscal(row, notaFiscal, notaFiscalDoBanco)));
                bo.AppendGroup("Document_Installments", parcelas => AppendParcelas(parcelas, notaFiscal, notaFiscalDoBanco));
                bo.AppendGroup("DocumentsAdditionalExpenses", despesas => AppendDespesas(despesas, notaFiscal, notaFiscalDoBanco));
                bo.AppendGroup("DocumentReference", referencias => AppendReferencias(referencias, notaFiscal, notaFiscalDoBanco));
            })
            .ToString();
    }

    private static void AppendDocumento(StringBuilder row, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        // The document type, the discount and the journal memo are always sent.
        row.Append("DocType", nota.TipoDeNota == TipoDeNotaItens ? "dDocument_Items" : "dDocument_Service")
            .Append("DocDate", nota, notaDoBanco, x => x.DataDoDocumento)
            .Append("DocDueDate", nota, notaDoBanco, x => x.DataVencimento)
            .Append("CardCode", nota, notaDoBanco, x => x.ParceiroCodigo)
            .Append("CardName", nota, notaDoBanco, x => x.ParceiroNome)
            .Append("Comments", nota, notaDoBanco, x => x.Comentarios)
            .Append("DiscountPercent", nota, notaDoBanco, x => x.DescontoPercentual, forcarInclusao: true)
            .Append("JournalMemo", nota, notaDoBanco, x => x.ObservacaoDiario, forcarInclusao: true)
            .Append("SequenceCode", nota, notaDoBanco, x => x.SequenciaCodigo)
            .Append("BPL_IDAssignedToInvoice", nota, notaDoBanco, x => x.FilialId)
            .Append("PaymentGroupCode", nota, notaDoBanco, x => x.CondicaoDePagamento)
            .Append("PaymentMethod", nota, notaDoBanco, x => x.FormaDePagto)
            .Append("ControlAccount", nota, notaDoBanco, x => x.ContaControle)
            .Append("SalesPersonCode", nota, notaDoBanco, x => x.CodigoVendedor)
            .AppendUserFields(nota.CamposDeUsuario, notaDoBanco.CamposDeUsuario);
    }

    private static void AppendLinhas(StringBuilder linhas, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        foreach (var linha in nota.Linhas.OrderBy(l => l.LinhaId))
        {
            // A line is paired with the stored line of the same document and number; a new line
            // sends its withholding flag even when it is off.
            var linhaDoBanco = notaDoBanco.Linhas.FirstOrDefault(l => l.DocumentoId == linha.DocumentoId && l.LinhaId == linha.LinhaId);
            var comparada = linhaDoBanco ?? new NotaFiscalLinhaSap();

            linhas.AppendRow(row => row
                .Append("DocEntry", linha, comparada, x => x.DocumentoId)
                .Append("LineNum", linha, comparada, x => x.LinhaId)
                .Append("ItemCode", linha, comparada, x => x.ItemCodigo)
                .Append("ItemDescription", linha, comparada, x => x.ItemDescricao)
                .Append("Quantity", linha, comparada, x => x.Quantidade)
                .Append("Price", linha, comparada, x => x.Preco)
                .Append("AccountCode", linha, comparada, x => x.ContaRazao)
                .Append("TaxCode", linha, comparada, x => x.CodigoImposto)
                .Append("Usage", linha, comparada, x => x.UtilizacaoCodigo)
                .Append("LineTotal", linha, comparada, x => x.TotalLinha)
                .Append("WTLiable", linha, comparada, x => x.SujeitoIrf, forcarInclusao: linhaDoBanco == null));
        }
    }

    private static void AppendExtensaoFiscal(StringBuilder row, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        row.Append("DocEntry", nota, notaDoBanco, x => x.DocumentoId);

        // The main usage is the one of the first line; an invoice with no lines has none.
        var primeiraLinha = nota.Linhas.FirstOrDefault();
        if (primeiraLinha != null)
            row.Append("MainUsage", primeiraLinha.UtilizacaoCodigo);

        row.Append("ImportOrExportType", TipoDeImportacaoOuExportacao);
    }

    private static void AppendParcelas(StringBuilder parcelas, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        foreach (var parcela in nota.Parcelas)
        {
            // An instalment is paired with the stored one of the same due date.
            var parcelaDoBanco = notaDoBanco.Parcelas.FirstOrDefault(p => p.DataVencimento == parcela.DataVencimento) ?? new NotaFiscalParcelaSap();

            parcelas.AppendRow(row => row
                .Append("DueDate", parcela, parcelaDoBanco, x => x.DataVencimento)
                .Append("Percentage", parcela, parcelaDoBanco, x => x.Percentual)
                .Append("Total", parcela, parcelaDoBanco, x => x.ValorParcela)
                .AppendUserFields(parcela.CamposDeUsuario, parcelaDoBanco.CamposDeUsuario));
        }
    }

    private static void AppendDespesas(StringBuilder despesas, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        foreach (var despesa in nota.Despesas.OrderBy(d => d.DespesaCodigo))
        {
            var despesaDoBanco = notaDoBanco.Despesas.FirstOrDefault(d => d.DespesaCodigo == despesa.DespesaCodigo) ?? new NotaFiscalDespesaSap();

            despesas.AppendRow(row => row
                .Append("ExpnsCode", despesa, despesaDoBanco, x => x.DespesaCodigo)
                .Append("LineTotal", despesa, despesaDoBanco, x => x.TotalDaLinha));
        }
    }

    private static void AppendReferencias(StringBuilder referencias, NotaFiscalSap nota, NotaFiscalSap notaDoBanco)
    {
        foreach (var referencia in nota.NotasReferencia)
        {
            var referenciaDoBanco = notaDoBanco.NotasReferencia
                .FirstOrDefault(r => r.DocumentoId == referencia.DocumentoId && r.DocumentotTipo == referencia.DocumentotTipo)
                ?? new NotaFiscalReferenciaSap();

            referencias.AppendRow(row => row
                .Append("RefDocEntr", referencia, referenciaDoBanco, x => x.DocumentoId)
                .Append("RefObjType", referencia, referenciaDoBanco, x => ObterTipoDeObjetoReferenciado(x.DocumentotTipo))
                .Append("Remark", referencia, referenciaDoBanco, x => x.Observacao));
        }
    }

    /// <summary>
    /// The DI API name of a referenced object type; a type it has no name for is left out.
    /// </summary>
    private static string ObterTipoDeObjetoReferenciado(int tipoDoDocumento)
    {
        switch (tipoDoDocumento)
        {
            case 13:
                return "rot_SalesInvoice";
            case 14:
                return "rot_SalesCreditNote";
            case 30:
                return "rot_JournalEntry";
            case 203:
                return "rot_DownPaymentIncoming";
            default:
                return null;
        }
    }
}
