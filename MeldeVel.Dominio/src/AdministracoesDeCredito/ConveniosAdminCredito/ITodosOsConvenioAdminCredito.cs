/*
 * Repository contract for the agreements themselves: list all, fetch or remove by id, insert
 * returning an int, and update.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    public interface ITodosOsConvenioAdminCredito
    {
        List<ConvenioAdminCredito> ObterTodos();
        ConvenioAdminCredito ObterPor(int convenioId);
        int Incluir(ConvenioAdminCredito convenioAdminCredito);
        void Atualizar(ConvenioAdminCredito convenioAdminCredito);
        void RemoverPor(int convenioId);
    }
}
