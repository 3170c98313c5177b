/*
 * Declares reads of SboCartaoDeCredito: one by int code, several by a list of codes, or all.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.CartoesDeCredito
{
    public interface ITodosOsSboCartaoDeCredito
    {
        SboCartaoDeCredito ObterPor(int codigo);
        List<SboCartaoDeCredito> ObterPor(List<int> codigos);
        List<SboCartaoDeCredito> ObterTodos();
    }
}
