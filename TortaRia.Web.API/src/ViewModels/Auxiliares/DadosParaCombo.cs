/*
 * Holds one selectable option as a code and a description string.
 */
namespace TortaRia.Web.API.ViewModels.Auxiliares
{
    public class DadosParaCombo
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }

    }
}
