/*
 * Holds the connected user's id, name and password, all of them settable.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IUsuarioConectado
    {
        int UserId { get; set; }

        string UserName { get; set; }

        string Password { get; set; }
    }
}
