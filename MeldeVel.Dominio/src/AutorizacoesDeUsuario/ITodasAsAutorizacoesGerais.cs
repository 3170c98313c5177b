/*
 * One query, ObterDoUsuarioEDosSeusGrupos, returns a list of strings for an integer user id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface ITodasAsAutorizacoesGerais
    {
        List<string> ObterDoUsuarioEDosSeusGrupos(int usuarioId);
    }
}
