/*
 * Settable IUsuarioConectado implementation; ActionFilter writes UserName and Password through
 * that interface.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Servico.API.Inicializacao;

public class UsuarioConectado : IUsuarioConectado
{
    public int UserId { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
}
