/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over FormaDePagamento. There are two alphanumeric columns: Codigo, bound to its
 * property with size 15, and Descricao, with size 100.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP payment methods, searched by Codigo or Descricao.
    /// </summary>
    public class ListaDeSelecaoParametroFormaDePagamento : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The argument is stored as given, with no check against the column names, so the default
        /// "Codigo" or "Descricao" are the values that match a column.
        /// </summary>
        public ListaDeSelecaoParametroFormaDePagamento(string campoPadraoPesquisa = "Codigo")
        {
            // Each instance builds its own list, so a change a caller makes to Colunas stays with
            // that instance.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<FormaDePagamento, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 15));
            colunas.Add(new CampoColuna().Para<FormaDePagamento, object>(c => c.Descricao, "Descricao", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Formas de Pagamento";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
