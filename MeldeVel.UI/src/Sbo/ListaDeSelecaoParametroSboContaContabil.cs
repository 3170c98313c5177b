/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over ContaContabilDoSap. There are two alphanumeric columns: Codigo with size 30 and
 * Nome with size 100, each bound by the Para expression to the matching property.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP ledger accounts, searched by Codigo or Nome.
    /// </summary>
    public class ListaDeSelecaoParametroSboContaContabil : IListaDeSelecaoParametro
    {
        /// <summary>
        /// Stored unchecked; only "Codigo" and "Nome" name a column of this lookup.
        /// </summary>
        public ListaDeSelecaoParametroSboContaContabil(string campoPadraoPesquisa = "Codigo")
        {
            // A fresh list per instance, so changes to Colunas never reach another lookup.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<ContaContabilDoSap, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 30));
            colunas.Add(new CampoColuna().Para<ContaContabilDoSap, object>(c => c.Nome, "Nome", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Contas Contábeis";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
