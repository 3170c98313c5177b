/*
 * Repository for the projects tied to a flow view, read by view id, with insert, update and remove
 * operations that take lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoProjeto
    {
        List<VisaoFluxoProjeto> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoProjeto> projetos);

        void Atualizar(List<VisaoFluxoProjeto> projetos);

        void Remover(List<VisaoFluxoProjeto> projetos);
    }
}
