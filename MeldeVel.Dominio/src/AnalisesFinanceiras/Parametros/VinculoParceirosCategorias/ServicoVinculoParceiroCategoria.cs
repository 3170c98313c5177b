/*
 * Thin service over the partner, category and SAP user-field repositories: it lists partners with
 * or without a category, lists categories, links partners in bulk and checks that the category
 * table exists. Each method hands straight to one repository call; only the linking method guards
 * its input.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros.VinculoParceirosCategorias
{
    /// <summary>
    /// Links partners to a financial category through the partner's category field.
    /// </summary>
    public class ServicoVinculoParceiroCategoria : IServicoVinculoParceiroCategoria
    {
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodasAsCategoriaFinanceira _todasAsCategoriaFinanceira;
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;

        public ServicoVinculoParceiroCategoria(
            ITodosOsParceiros todosOsParceiros,
            ITodasAsCategoriaFinanceira todasAsCategoriaFinanceira,
            ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap)
        {
            _todosOsParceiros = todosOsParceiros;
            _todasAsCategoriaFinanceira = todasAsCategoriaFinanceira;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
        }

        public List<Parceiro> ObterParceiroSemCategoria()
        {
            return _todosOsParceiros.ObterTodosSemCategoriaFinanceira();
        }

        public List<Parceiro> ObterParceiroPorCategoria(string categoriaCodigo)
        {
            // The code is passed through unchecked, so what a blank or unknown code returns is up
            // to the repository.
            return _todosOsParceiros.ObterTodosPorCategoriaFinanceira(categoriaCodigo);
        }

        /// <summary>
        /// An empty list changes nothing. A blank code unlinks the partners given.
        /// </summary>
        public void VincularParceirosCategoria(List<Parceiro> parceiros, string categoriaCodigo)
        {
            // A null list throws, while an empty one returns before the repository is called.
            if (parceiros == null) throw new ArgumentNullException(nameof(parceiros));
            if (parceiros.Count == 0) return;

            _todosOsParceiros.AtualizarCategoriaFinanceira(parceiros, categoriaCodigo);
        }

        public List<CategoriaFinanceira> ObterTodasCategoriasFinanceiras()
        {
            return _todasAsCategoriaFinanceira.ObterTodas();
        }

        public bool ExisteTabelaCategoria()
        {
            // Checks the same table that CriarTabelasECamposDeUsuario creates, so false means that
            // table is not there yet.
            return _todosOsCamposDeUsuariosDoSap.ExisteTabelaDeUsuario(TabelaDeCategoriaFinanceira.NomeDaTabela);
        }
    }
}
