/*
 * Read contract for custom layouts by id, by name or in full; its only write is Atualizar.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioLayoutCustomizado
    {
        ContratoBancarioLayoutCustomizado ObterPor(int id);
        ContratoBancarioLayoutCustomizado ObterPor(string nome);
        List<ContratoBancarioLayoutCustomizado> ObterTodos();
        /// <summary>
        /// Atualizar takes no argument and returns nothing.
        /// </summary>
        void Atualizar();
    }
}
