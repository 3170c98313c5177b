/*
 * Declares one read returning all GrupoParceiro, with an optional bancoDeDados.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsGrupoParceiro
    {
        List<GrupoParceiro> ObterTodos(string bancoDeDados = null);
    }
}
