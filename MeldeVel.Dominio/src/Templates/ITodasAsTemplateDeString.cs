using System.Collections.Generic;
using System.Data;

namespace MeldeVel.Dominio.Templates
{
    /// <summary>
    /// Fills text templates (e-mail subjects and bodies, paths, queries) with the values of named
    /// fields, and turns the field names of older versions into the current ones.
    /// </summary>
    public interface ITodasAsTemplateDeString
    {
        string ObterTemplateDaString(Dictionary<string, object> campos, string template);
        string ObterConversaoDeTemplateDeCamposAntigos(string template, List<string> parametros = null);
        List<string> ObterParametrosDaString(string template);
        DataTable ObterParametrosDaQuery(string query);
        DataTable ObterValidacaoDaQuery(string query, DataTable parametrosDaQuery);
        List<string> ObterTemplateDoCampos(Dictionary<string, object> campos);
        string ObterTrocarCampoAntigoParaNovo(string campo);
    }
}
