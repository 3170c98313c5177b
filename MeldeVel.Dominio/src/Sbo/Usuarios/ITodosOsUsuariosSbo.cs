/*
 * Contract for SAP users: one by numeric code, by user name or by code string, or all of them.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Usuarios
{
    public interface ITodosOsUsuariosSbo
    {
        UsuarioSbo ObterPor(int codigo);
        UsuarioSbo ObterPor(string nomeUsuario);
        UsuarioSbo ObterPorCodigo(string codigoUsuario);
        List<UsuarioSbo> ObterTodos();
    }
}
