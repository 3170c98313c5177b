/*
 * Settable implementation of IUsuarioConectado, so tests can assign any user id, name and password
 * directly.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes
{
    public class UsuarioConectadoParaTeste : IUsuarioConectado
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
