/*
 * Same lookup shape as user authorizations but keyed by group id: one by group and permission, or
 * all for a group.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface ITodasAsAutorizacaoDoGrupo
    {
        AutorizacaoDoGrupo ObterPor(int grupoId, string permissaoId);

        List<AutorizacaoDoGrupo> ObterPor(int grupoId);
    }
}
