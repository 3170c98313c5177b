/*
 * Holds a user name and that user's chosen theme, both strings.
 */
namespace TortaRia.Web.API.ViewModels.PreferenciasDosUsuarios
{
    public class PreferenciasDoUsuarioDto
    {
        public string NomeDoUsuario { get; set; }

        public string Tema { get; set; }
    }
}
