/*
 * Describes the bank selection list for IListaDeSelecaoParametro: the screen title Bancos, three
 * alphanumeric columns bound to Banco's Codigo, Nome and Pais, and a default search field.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroBanco : IListaDeSelecaoParametro
    {
        /// <summary>
        /// Each instance builds its own column list. The default search field is Codigo unless the
        /// caller passes another name.
        /// </summary>
        public ListaDeSelecaoParametroBanco(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<Banco, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<Banco, object>(c => c.Nome, "Nome", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<Banco, object>(c => c.Pais, "Pais", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Bancos";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
