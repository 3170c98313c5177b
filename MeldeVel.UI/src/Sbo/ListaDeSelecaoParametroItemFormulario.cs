/*
 * Describes a selection list over SboItensDeFormulario, with two alphanumeric columns for Codigo
 * and Descricao.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroItemFormulario : IListaDeSelecaoParametro
    {
        public ListaDeSelecaoParametroItemFormulario(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<SboItensDeFormulario, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<SboItensDeFormulario, object>(c => c.Descricao, "Descrição", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        /// <summary>
        /// The title reads Items de Fluxo de Caixa, and the search field defaults to Codigo unless
        /// the constructor is given another name.
        /// </summary>
        public string NomeDaTela => "Items de Fluxo de Caixa";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
