/*
 * Describes the transaction-code selection list: the title Código da Transação, and two
 * alphanumeric columns for CodigoTransacao's Codigo and Descricao.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroCodigoTransacao : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The code column has a trailing number of 30 and the description 100. The search field
        /// defaults to Codigo, and a caller may pass another name.
        /// </summary>
        public ListaDeSelecaoParametroCodigoTransacao(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<CodigoTransacao, object>(c => c.Codigo, "Código", TipoDaColuna.ft_AlphaNumeric, 30));
            colunas.Add(new CampoColuna().Para<CodigoTransacao, object>(c => c.Descricao, "Descrição", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Código da Transação";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
