/*
 * Turns a NotaFiscalSap into the JSON body of a Service Layer A/R invoice and posts it, then
 * cancels it by the DocEntry kept on the same object. ObterNotaFiscalSl builds nested dictionaries
 * for the header, lines, tax extension, installments, expenses and references. It relies on
 * Adicionar to drop unset scalars and on AdicionarLista to drop empty collections, so SAP defaults
 * apply where nothing was informed. Incluir must run before Cancelar, because Cancelar addresses
 * the invoice by the DocumentoId that Incluir writes back.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.NotasFiscal;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;

/// <summary>
/// The A/R invoices (object 13) added and cancelled through the Service Layer "Invoices" entity:
/// the fields of ConversaoDeNotaFiscalSapEmXml as JSON, where a value not informed (null, empty or
/// zero) is left out; the new DocEntry is returned.
/// </summary>
public class TodasAsNotasFiscalXmlDoSapSl : ITodasAsNotasFiscalXmlDoSap
{
    private const int NotaFiscalDeSaida = 13;
    /// <summary>
    /// Any other TipoDeNota value is sent as a service document.
    /// </summary>
    private const int TipoDeNotaItens = 0;
    /// <summary>
    /// Sent unchanged as ImportOrExportType whenever the tax extension goes out.
    /// </summary>
    private const string TipoDeImportacaoOuExportacao = "et_IpmortsOrExports";
    private const string FormatoDeData = "yyyy-MM-dd";

    private readonly IServiceLayerApi _serviceLayerApi;

    public TodasAsNotasFiscalXmlDoSapSl(IServiceLayerApi serviceLayerApi)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    public int Incluir(NotaFiscalSap notaFiscalSap)
    {
        // The call blocks on the asynchronous post, so a failed request surfaces from Wait as an
        // AggregateException and DocumentoId is left untouched.
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("Invoices").PostAsync<NotaFiscalSl>(ObterNotaFiscalSl(notaFiscalSap));
        resultado.Wait();
        // The number is written back onto the caller's object as well as returned, which is what
        // Cancelar later reads.
        notaFiscalSap.DocumentoId = resultado.Result.DocEntry;
        return notaFiscalSap.DocumentoId;
    }

    public void Cancelar(NotaFiscalSap notaFiscalSap)
    {
        // Cancel is an action posted with no body; a DocumentoId of 0 targets Invoices(0).
        _serviceLayerApi.ObterServiceLayer().Request($"Invoices({notaFiscalSap.DocumentoId})/Cancel").PostAsync().Wait();
    }

    private static Dictionary<string, object> ObterNotaFiscalSl(NotaFiscalSap nota)
    {
        var notaSl = new Dictionary<string, object>
        {
            ["ObjType"] = NotaFiscalDeSaida,
            ["DocType"] = nota.TipoDeNota == TipoDeNotaItens ? "dDocument_Items" : "dDocument_Service"
        };
        Adicionar(notaSl, "DocDate", nota.DataDoDocumento);
        Adicionar(notaSl, "DocDueDate", nota.DataVencimento);
        Adicionar(notaSl, "CardCode", nota.ParceiroCodigo);
        Adicionar(notaSl, "CardName", nota.ParceiroNome);
        Adicionar(notaSl, "Comments", nota.Comentarios);
        Adicionar(notaSl, "DiscountPercent", nota.DescontoPercentual);
        Adicionar(notaSl, "JournalMemo", nota.ObservacaoDiario);
        Adicionar(notaSl, "SequenceCode", nota.SequenciaCodigo);
        Adicionar(notaSl, "BPL_IDAssignedToInvoice", nota.FilialId);
        Adicionar(notaSl, "PaymentGroupCode", nota.CondicaoDePagamento);
        Adicionar(notaSl, "PaymentMethod", nota.FormaDePagto);
        Adicionar(notaSl, "ControlAccount", nota.ContaControle);
        Adicionar(notaSl, "SalesPersonCode", nota.CodigoVendedor);
        Adicionar(notaSl, "DocCurrency", nota.Moeda);
        // User fields are applied after the standard ones and are filtered by the same rules. A
        // user field whose key matches a standard field replaces it.
        foreach (var campo in nota.CamposDeUsuario)
            Adicionar(notaSl, campo.Key, campo.Value);

        // The lines go in the order they are given.
        AdicionarLista(notaSl, "DocumentLines", nota.Linhas.Select(linha =>
        {
            var linhaSl = new Dictionary<string, object>();
            Adicionar(linhaSl, "DocEntry", linha.DocumentoId);
            // LineNum is set directly because Adicionar would drop 0, and the first line's LineNum
            // would then be lost.
            linhaSl["LineNum"] = linha.LinhaId;
            Adicionar(linhaSl, "ItemCode", linha.ItemCodigo);
            Adicionar(linhaSl, "ItemDescription", linha.ItemDescricao);
            Adicionar(linhaSl, "Quantity", linha.Quantidade);
            Adicionar(linhaSl, "Price", linha.Preco);
            Adicionar(linhaSl, "AccountCode", linha.ContaRazao);
            Adicionar(linhaSl, "TaxCode", linha.CodigoImposto);
            Adicionar(linhaSl, "Usage", linha.UtilizacaoCodigo);
            Adicionar(linhaSl, "LineTotal", linha.TotalLinha);
            // When SujeitoIrf is false, WTLiable is left out rather than sent as a no.
            if (linha.SujeitoIrf)
                linhaSl["WTLiable"] = "tYES";
            return linhaSl;
        }));

        // The tax extension carries the main usage and the document of the first line; with
        // neither, it is not sent.
        var primeiraLinha = nota.Linhas.FirstOrDefault();
        var extensaoSl = new Dictionary<string, object>();
        // With no lines, the null becomes 0, which Adicionar drops. A null MainUsage is dropped
        // too, so both keys are absent and the extension is skipped.
        Adicionar(extensaoSl, "DocEntry", primeiraLinha?.DocumentoId ?? 0);
        Adicionar(extensaoSl, "MainUsage", primeiraLinha?.UtilizacaoCodigo);
        if (extensaoSl.Any())
        {
            // Added after the emptiness check so this constant alone never causes the extension to
            // be sent.
            extensaoSl["ImportOrExportType"] = TipoDeImportacaoOuExportacao;
            notaSl["DocumentTaxExtension"] = new[] { extensaoSl };
        }

        // Installment fields are always sent, zeros included, because they bypass Adicionar; the
        // due date uses the same yyyy-MM-dd format.
        AdicionarLista(notaSl, "DocumentInstallments", nota.Parcelas.Select(parcela => new Dictionary<string, object>
        {
            ["DueDate"] = parcela.DataVencimento.ToString(FormatoDeData),
            ["Percentage"] = parcela.Percentual,
            ["Total"] = parcela.ValorParcela
        }));

        // Expenses are sent ordered by expense code regardless of their order on the note.
        AdicionarLista(notaSl, "DocumentsAdditionalExpenses", nota.Despesas.OrderBy(d => d.DespesaCodigo).Select(despesa => new Dictionary<string, object>
        {
            ["ExpnsCode"] = despesa.DespesaCodigo,
            ["LineTotal"] = despesa.TotalDaLinha
        }));

        AdicionarLista(notaSl, "DocumentReferences", nota.NotasReferencia.Select(referencia =>
        {
            var referenciaSl = new Dictionary<string, object>
            {
                ["RefDocEntr"] = referencia.DocumentoId,
                ["RefObjType"] = ObterTipoDeObjetoReferenciado(referencia.DocumentotTipo)
            };
            Adicionar(referenciaSl, "Remark", referencia.Observacao);
            return referenciaSl;
        }));

        return notaSl;
    }

    private static void Adicionar(Dictionary<string, object> objetoSl, string campo, object valor)
    {
        // The rules for every optional scalar: null, empty text, an int 0 or a double 0 leave the
        // key out. Other numeric types fall to the default branch and are sent as they are.
        switch (valor)
        {
            case null:
            case string texto when string.IsNullOrEmpty(texto):
            case int inteiro when inteiro == 0:
            case double numero when numero == 0:
                return;
            case DateTime data:
                // The default DateTime of year 1, day 1, counts as not informed; any other date is
                // sent as text such as 2024-03-05.
                if (data != default)
                    objetoSl[campo] = data.ToString(FormatoDeData);
                return;
            default:
                objetoSl[campo] = valor;
                return;
        }
    }

    private static void AdicionarLista(Dictionary<string, object> objetoSl, string campo, IEnumerable<Dictionary<string, object>> itens)
    {
        // The sequence is materialised once, and an empty one leaves the key out instead of
        // sending an empty array.
        var lista = itens.ToList();
        if (lista.Any())
            objetoSl[campo] = lista;
    }

    /// <summary>
    /// The Service Layer name of a referenced object type; any other type is sent as a credit note.
    /// </summary>
    private static string ObterTipoDeObjetoReferenciado(int tipoDoDocumento)
    {
        // Example: 30 maps to rot_JournalEntry, while 14 or any unlisted number such as 99 maps to
        // rot_SalesCreditNote.
        switch (tipoDoDocumento)
        {
            case 13:
                return "rot_SalesInvoice";
            case 30:
                return "rot_JournalEntry";
            case 203:
                return "rot_DownPaymentIncoming";
            default:
                return "rot_SalesCreditNote";
        }
    }

    /// <summary>
    /// Only DocEntry is read from the creation response.
    /// </summary>
    private sealed class NotaFiscalSl
    {
        public int DocEntry { get; set; }
    }
}
