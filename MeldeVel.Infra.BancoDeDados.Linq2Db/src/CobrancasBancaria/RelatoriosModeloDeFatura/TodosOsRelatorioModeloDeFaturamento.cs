/*
 * Builds the invoice PDF that goes with a billing slip. The contract's query text has its
 * old-style field names converted and the slip's field values filled in, and then it runs. Its
 * rows feed the report model stored on the contract, which FastReport prepares and exports. The
 * export goes straight to PDF, or through HTML and an HTML-to-PDF converter when the general
 * parameters ask for DPI adjustment. The PDF stream is returned to the caller together with a file
 * name built from the same slip fields.
 */
using FastReport;
using FastReport.Export.Html;
using FastReport.Export.Pdf;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Comum;
using NReco.PdfGenerator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RelatoriosModeloDeFatura;

/// <summary>
/// The invoice report a bank contract prints with its slips: the contract's query, with the
/// slip's fields put in, feeds the contract's report model, exported to PDF.
/// </summary>
public class TodosOsRelatorioModeloDeFaturamento : ITodosOsRelatorioModeloDeFaturamento
{
    private const string FonteDeDados = "RelatorioModeloFatura";

    private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
    private readonly ITodasAsExecucaoDeQuery _todasAsExecucaoDeQuery;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodasAsEmpresaLocal _todasAsEmpresaLocal;
    private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;

    public TodosOsRelatorioModeloDeFaturamento(ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca, ITodasAsExecucaoDeQuery todasAsExecucaoDeQuery,
        ITodasAsTemplateDeString todasAsTemplateDeString, ITodasAsEmpresaLocal todasAsEmpresaLocal, ITodosOsParametrosGerais todosOsParametrosGerais)
    {
        _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
        _todasAsExecucaoDeQuery = todasAsExecucaoDeQuery;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _todasAsEmpresaLocal = todasAsEmpresaLocal;
        _todosOsParametrosGerais = todosOsParametrosGerais;
    }

    /// <summary>
    /// The report of the slip; null when the contract has no query or the query finds no rows.
    /// </summary>
    public RelatorioModeloFatura ObterRelatorioPdf(ContratoBancario contratoBancario, BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal)
    {
        // A null contract and a blank query both end here, before any company lookup or query
        // runs.
        if (string.IsNullOrWhiteSpace(contratoBancario?.QueryRelatorioModeloFatura)) return null;

        // The slip's own company is used when none is handed in.
        empresaLocal ??= _todasAsEmpresaLocal.ObterPor(boletoDeCobranca.EmpresaId);

        // The same slip field values fill both the query here and, further down, the PDF name
        // template.
        var campos = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boletoDeCobranca, empresaLocal);
        var query = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(contratoBancario.QueryRelatorioModeloFatura, campos.Keys.ToList());
        var dados = _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(_todasAsTemplateDeString.ObterTemplateDaString(campos, query));
        // A null table from the query executor and an empty one are treated alike.
        if (dados is null || dados.Rows.Count == 0) return null;

        // Missing general parameters count as no DPI adjustment.
        var ajustarDpiNoPdf = _todosOsParametrosGerais.Obter()?.AjustarDpiNoPdf ?? false;
        // The stream is not disposed here, because it is handed to the caller inside the returned
        // report.
        var pdf = new MemoryStream();
        using (var relatorio = new Report())
        {
            relatorio.Load(contratoBancario.RelatorioModeloFaturaStream);
            // The rows are registered under the FonteDeDados name, so the report model has to use
            // that data source name.
            relatorio.RegisterData(dados.DefaultView, FonteDeDados);
            // When preparation fails, the using block disposes the report and null is returned.
            if (!relatorio.Prepare()) return null;

            if (ajustarDpiNoPdf)
                ExportarPorHtml(relatorio, pdf);
            else
                using (FastReportDpi.EnterScope())
                    new PDFExport { Compressed = true, EmbeddingFonts = false, Background = false }.Export(relatorio, pdf);
        }

        // The stream is rewound so that whoever reads it starts at the first byte of the PDF.
        pdf.Position = 0;
        var nome = string.IsNullOrWhiteSpace(contratoBancario.NomeDoPdfRelatorioModeloFatura)
            ? $"Fatura_{boletoDeCobranca.Codigo}"
            : _todasAsTemplateDeString.ObterTemplateDaString(campos, contratoBancario.NomeDoPdfRelatorioModeloFatura);
        return new RelatorioModeloFatura { Nome = nome, BoletoDeCobranca = boletoDeCobranca, RelatorioImagem = pdf };
    }

    /// <summary>
    /// With DPI adjustment the report goes to HTML in the temp folder and is converted at the
    /// first page's paper size; the HTML file is removed afterwards.
    /// </summary>
    private static void ExportarPorHtml(Report relatorio, MemoryStream pdf)
    {
        // A new GUID in the file name keeps concurrent exports from sharing one temp file.
        var caminhoDoHtml = Path.Combine(Path.GetTempPath(), $"RelatorioModeloFatura{Guid.NewGuid():N}.html");
        try
        {
            using (var html = new MemoryStream())
            {
                new HTMLExport { EmbedPictures = true, EnableMargins = true }.Export(relatorio, html);
                File.WriteAllBytes(caminhoDoHtml, html.ToArray());
            }

            // The whole PDF takes the first page's paper width and height, so pages of other sizes
            // are converted at that size.
            var pagina = (ReportPage)relatorio.Pages[0];
            new HtmlToPdfConverter
            {
                Size = PageSize.Custom,
                PageWidth = pagina.PaperWidth,
                PageHeight = pagina.PaperHeight,
                Zoom = 1.99f,
            }.GeneratePdfFromFile(caminhoDoHtml, null, pdf);
        }
        finally
        {
            // This runs even when the export or the conversion throws, so the temp HTML file is
            // not left behind.
            if (File.Exists(caminhoDoHtml))
                File.Delete(caminhoDoHtml);
        }
    }
}
