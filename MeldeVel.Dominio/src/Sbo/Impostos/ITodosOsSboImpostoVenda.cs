using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Impostos
{
    /// <summary>
    /// The sales tax codes of SAP (OSTC).
    /// </summary>
    public interface ITodosOsSboImpostoVenda
    {
        List<SboImpostoVenda> ObterTodos();
        SboImpostoVenda ObterPor(string codigo);
    }
}
