/*
 * Describes the lookup window for payment contracts: its title, the two columns it shows (code as
 * an integer, description as text) and the field searched first.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// Lookup list for the payment contracts, searched by code or description.
    /// </summary>
    public class ListaDeSelecaoParametroContratoDePagamento : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default "Codigo" is the name given to the code column below.
        /// </summary>
        public ListaDeSelecaoParametroContratoDePagamento(string campoPadraoPesquisa = "Codigo")
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<ContratoBancarioDePagamento, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_Integer, 10));
            colunas.Add(new CampoColuna().Para<ContratoBancarioDePagamento, object>(c => c.Descricao, "Descricao", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Contratos de Pagamento";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
