/*
 * Service contract for linking partners to financial categories: it lists partners with no
 * category or with a given category code, assigns a list of partners to one category code, and
 * reads all categories.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.Parceiros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros.VinculoParceirosCategorias
{
    public interface IServicoVinculoParceiroCategoria
    {
        List<Parceiro> ObterParceiroSemCategoria();
        List<Parceiro> ObterParceiroPorCategoria(string categoriaCodigo);
        /// <summary>
        /// The whole list goes to a single category code in one call.
        /// </summary>
        void VincularParceirosCategoria(List<Parceiro> parceiros, string categoriaCodigo);

        List<CategoriaFinanceira> ObterTodasCategoriasFinanceiras();
        bool ExisteTabelaCategoria();
    }
}
