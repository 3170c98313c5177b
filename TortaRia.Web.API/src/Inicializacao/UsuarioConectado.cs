/*
 * The scoped registration fills UserName and Password from DbConnectionString and leaves UserId at
 * 0.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Web.API.Inicializacao;

public class UsuarioConectado : IUsuarioConectado
{
    public int UserId { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
}
