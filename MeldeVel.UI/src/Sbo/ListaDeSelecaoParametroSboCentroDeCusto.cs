/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over SboCentroDeCusto. There are two alphanumeric columns: Codigo with size 20 and
 * Nome with size 100, each bound by the Para expression to the property of that name.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP cost centres, searched by Codigo or Nome.
    /// </summary>
    public class ListaDeSelecaoParametroSboCentroDeCusto : IListaDeSelecaoParametro
    {
        /// <summary>
        /// Stored unchecked; only "Codigo" and "Nome" name a column of this lookup.
        /// </summary>
        public ListaDeSelecaoParametroSboCentroDeCusto(string campoPadraoPesquisa = "Codigo")
        {
            // A fresh list per instance, so changes to Colunas never reach another lookup.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<SboCentroDeCusto, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<SboCentroDeCusto, object>(c => c.Nome, "Nome", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Centros de Custo";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
