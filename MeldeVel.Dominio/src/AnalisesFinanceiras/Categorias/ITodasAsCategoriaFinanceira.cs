using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Categorias
{
    /// <summary>
    /// Repository of the financial categories in the SAP user table @IB_CATEG_FIN.
    /// </summary>
    public interface ITodasAsCategoriaFinanceira
    {
        List<CategoriaFinanceira> ObterTodas();
    }
}
