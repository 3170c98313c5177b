/*
 * Repository for the users linked to a flow view, read by view id and inserted, updated or removed
 * as lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoUsuario
    {
        List<VisaoFluxoUsuario> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoUsuario> usuarios);

        void Atualizar(List<VisaoFluxoUsuario> usuarios);

        void Remover(List<VisaoFluxoUsuario> usuarios);
    }
}
