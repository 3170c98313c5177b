/*
 * Read-only lookup of a user's authorizations: either one by user id and permission id, or all of
 * them for a user.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface ITodasAsAutorizacaoDeUsuario
    {
        AutorizacaoDeUsuario ObterPor(int usuarioId, string permissaoId);

        List<AutorizacaoDeUsuario> ObterPor(int usuarioId);
    }
}
