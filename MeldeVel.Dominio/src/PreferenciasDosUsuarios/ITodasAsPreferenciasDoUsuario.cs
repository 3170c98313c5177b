/*
 * Declares storage of PreferenciasDoUsuario keyed by a user-name string, with insert and update as
 * separate calls.
 */
namespace MeldeVel.Dominio.PreferenciasDosUsuarios
{
    public interface ITodasAsPreferenciasDoUsuario
    {
        void Incluir(PreferenciasDoUsuario preferenciasDoUsuario);
        void Atualizar(PreferenciasDoUsuario preferenciasDoUsuario);

        PreferenciasDoUsuario ObterPreferencia(string nomeDoUsuario);
    }
}
