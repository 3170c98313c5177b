/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over SboProjeto. The column names repeat the property names PrjCode (size 20) and
 * PrjName (size 100) rather than Codigo and Nome.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP projects, searched by PrjCode or PrjName.
    /// </summary>
    public class ListaDeSelecaoParametroSboProjeto : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default is "PrjCode", not "Codigo", because it must equal a column name given below;
        /// the value is stored unchecked.
        /// </summary>
        public ListaDeSelecaoParametroSboProjeto(string campoPadraoPesquisa = "PrjCode")
        {
            // A fresh list per instance, so changes to Colunas stay local.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<SboProjeto, object>(c => c.PrjCode, "PrjCode", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<SboProjeto, object>(c => c.PrjName, "PrjName", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Projetos";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
