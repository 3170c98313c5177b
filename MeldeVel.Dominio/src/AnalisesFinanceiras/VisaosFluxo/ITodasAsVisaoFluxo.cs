/*
 * Repository contract for VisaoFluxo records; Incluir returns an int, while Atualizar and Remover
 * return nothing.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodasAsVisaoFluxo
    {
        VisaoFluxo ObterPor(int id);

        List<VisaoFluxo> ObterTodosPor(string usuario);

        int Incluir(VisaoFluxo visaoFluxo);

        void Atualizar(VisaoFluxo visaoFluxo);

        void Remover(VisaoFluxo visaoFluxo);
    }
}
