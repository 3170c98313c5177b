/*
 * Describes a two-column lookup over ContratoBancario, with Codigo as an integer column of size 10
 * and Descricao as an alphanumeric column of size 100.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// Lookup list for the bank billing contracts, searched by Codigo or Descricao.
    /// </summary>
    public class ListaDeSelecaoParametroContratoBancario : IListaDeSelecaoParametro
    {
        public ListaDeSelecaoParametroContratoBancario(string campoPadraoPesquisa = "Codigo")
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<ContratoBancario, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_Integer, 10));
            colunas.Add(new CampoColuna().Para<ContratoBancario, object>(c => c.Descricao, "Descricao", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            // Searches by Codigo unless the caller passes another field name such as "Descricao";
            // the value is stored as given, without checking it against the columns.
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Contratos Bancários";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
