/*
 * Lists the GrupoDoUsuario entries for an integer user id; it is the only query here.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface ITodosGrupoDoUsuario
    {
        List<GrupoDoUsuario> ObterPor(int usuarioId);
    }
}
