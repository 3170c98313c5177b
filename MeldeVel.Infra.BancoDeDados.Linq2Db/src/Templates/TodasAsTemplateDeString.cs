using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using MeldeVel.Dominio.Templates;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Templates;

/// <summary>
/// Fills text templates whose fields are written {Campo} or {Campo:formato} (the format of the
/// value's ToString, as in "{DataVencimento:ddMMyyyy}") with the values of named fields. A field the
/// values do not hold stays in the text as written. Custom queries take the same fields, and are
/// checked by running them with the test values typed for each field.
/// </summary>
public class TodasAsTemplateDeString : ITodasAsTemplateDeString
{
    private static readonly Regex Campo = new(@"\{(?<campo>[^{}:]+)(:(?<formato>[^{}]*))?\}", RegexOptions.Compiled);

    private readonly ITodasAsExecucaoDeQuery _todasAsExecucaoDeQuery;

    public TodasAsTemplateDeString(ITodasAsExecucaoDeQuery todasAsExecucaoDeQuery)
    {
        _todasAsExecucaoDeQuery = todasAsExecucaoDeQuery;
    }

    public string ObterTemplateDaString(Dictionary<string, object> campos, string template)
    {
        if (string.IsNullOrEmpty(template) || campos == null) return template ?? string.Empty;

        var camposSemCaixa = new Dictionary<string, object>(campos, StringComparer.OrdinalIgnoreCase);
        return Campo.Replace(template, m =>
        {
            if (!camposSemCaixa.TryGetValue(m.Groups["campo"].Value.Trim(), out var valor)) return m.Value;

            var formato = m.Groups["formato"].Success ? m.Groups["formato"].Value : null;
            return valor switch
            {
                null => string.Empty,
                IFormattable formatavel when !string.IsNullOrEmpty(formato) => formatavel.ToString(formato, CultureInfo.CurrentCulture),
                _ => valor.ToString()
            };
        });
    }

    /// <summary>
    /// Turns each field of the template (or only the given ones) into its current name.
    /// </summary>
    public string ObterConversaoDeTemplateDeCamposAntigos(string template, List<string> parametros = null)
    {
        if (string.IsNullOrEmpty(template)) return template ?? string.Empty;

        return Campo.Replace(template, m =>
        {
            var campo = m.Groups["campo"].Value;
            if (parametros != null && !parametros.Contains(campo)) return m.Value;

            var formato = m.Groups["formato"].Success ? ":" + m.Groups["formato"].Value : string.Empty;
            return "{" + ObterTrocarCampoAntigoParaNovo(campo) + formato + "}";
        });
    }

    /// <summary>
    /// The fields named in the template, each once, in the order they first appear.
    /// </summary>
    public List<string> ObterParametrosDaString(string template)
    {
        if (string.IsNullOrEmpty(template)) return new List<string>();

        return Campo.Matches(template).Cast<Match>()
            .Select(m => m.Groups["campo"].Value)
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// The fields of a custom query, one row each: the field (Codigo) and the test value to run it
    /// with (Descricao, empty here). Null when there is no query.
    /// </summary>
    public DataTable ObterParametrosDaQuery(string query)
    {
        if (string.IsNullOrWhiteSpace(query)) return null;

        var parametros = new DataTable();
        parametros.Columns.Add("Codigo", typeof(string));
        parametros.Columns.Add("Descricao", typeof(string));
        ObterParametrosDaString(query).ForEach(campo => parametros.Rows.Add(campo, string.Empty));
        return parametros;
    }

    /// <summary>
    /// Runs the custom query with each field replaced by the test value typed for it (second
    /// column, written as the query needs it, e.g. '0'); null when the query does not run.
    /// </summary>
    public DataTable ObterValidacaoDaQuery(string query, DataTable parametrosDaQuery)
    {
        if (string.IsNullOrWhiteSpace(query)) return null;

        var valores = new Dictionary<string, object>();
        if (parametrosDaQuery != null)
        {
            foreach (DataRow parametro in parametrosDaQuery.Rows)
                valores[parametro[0].ToString().Trim()] = parametrosDaQuery.Columns.Count > 1 ? parametro[1] : null;
        }

        try
        {
            return _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(ObterTemplateDaString(valores, query));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The available fields as they are written in a template.
    /// </summary>
    public List<string> ObterTemplateDoCampos(Dictionary<string, object> campos) =>
        campos?.Keys.Select(campo => "{" + campo + "}").ToList() ?? new List<string>();

    /// <summary>
    /// The current name of a field. The files hold no list of fields renamed since older versions,
    /// so each name stands as it is.
    /// </summary>
    public string ObterTrocarCampoAntigoParaNovo(string campo) => campo;
}
