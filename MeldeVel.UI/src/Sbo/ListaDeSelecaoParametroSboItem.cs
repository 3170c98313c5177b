/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over SboItem. There are two alphanumeric columns: Codigo with size 50 and Nome with
 * size 100, each bound to its property by the Para expression.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP items, searched by Codigo or Nome.
    /// </summary>
    public class ListaDeSelecaoParametroSboItem : IListaDeSelecaoParametro
    {
        /// <summary>
        /// Stored unchecked; only "Codigo" and "Nome" name a column of this lookup.
        /// </summary>
        public ListaDeSelecaoParametroSboItem(string campoPadraoPesquisa = "Codigo")
        {
            // A fresh list per instance, so changes to Colunas stay local.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<SboItem, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 50));
            colunas.Add(new CampoColuna().Para<SboItem, object>(c => c.Nome, "Nome", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Itens";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
