/*
 * Carries two strings, Classe and Objeto, with no logic.
 */
namespace TortaRia.Web.API.ViewModels.LogCadastro;

public class LogCadastroDto
{
    public string Classe { get; set; }
    public string Objeto { get; set; }
}
