/*
 * Declares the service for PreferenciasDoUsuario with insert, update and lookup by user name, the
 * same three members as ITodasAsPreferenciasDoUsuario.
 */
namespace MeldeVel.Dominio.PreferenciasDosUsuarios
{
    public interface IServicoDePreferenciasDoUsuario
    {
        void Incluir(PreferenciasDoUsuario preferenciasDoUsuario);
        void Atualizar(PreferenciasDoUsuario preferenciasDoUsuario);
        PreferenciasDoUsuario ObterPreferencia(string nomeDoUsuario);
    }
}
