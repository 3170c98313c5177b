/*
 * Declares reads of Colaborador, one by user code or all.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Colaboradores
{
    public interface ITodosOsColaborador
    {
        Colaborador ObterPor(int usuarioCodigo);

        List<Colaborador> ObterTodos();
    }
}
