/*
 * Storage of migration processes: read one by code, read all of them, and save changes to one.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    public interface ITodosOsProcessoDeMigracao
    {
        ProcessoDeMigracao ObterPor(int codigo);

        List<ProcessoDeMigracao> ObterTodos();

        void Atualizar(ProcessoDeMigracao processoDeMigracao);
    }
}
