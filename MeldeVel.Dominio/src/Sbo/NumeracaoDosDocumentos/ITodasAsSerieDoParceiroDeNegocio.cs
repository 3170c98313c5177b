using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos
{
    /// <summary>
    /// The numbering series of the business partners (NNM1, object 2), for customers and for
    /// suppliers.
    /// </summary>
    public interface ITodasAsSerieDoParceiroDeNegocio
    {
        List<SerieDoParceiroDeNegocio> ObterTodosDosClientes();
        List<SerieDoParceiroDeNegocio> ObterTodosDosFornecedores();
    }
}
