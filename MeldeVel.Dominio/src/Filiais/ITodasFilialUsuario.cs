/*
 * Lists the branch-user records for a given user code.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Filiais;

public interface ITodasFilialUsuario
{
    List<FilialUsuario> ObterPor(string usuarioCodigo);
}
