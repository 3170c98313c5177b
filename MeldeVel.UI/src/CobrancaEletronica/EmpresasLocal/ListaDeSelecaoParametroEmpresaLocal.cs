/*
 * Describes the selection list for local companies: a Codigo column as integer and a NomeDaEmpresa
 * column as text, with the screen title and the field searched by default.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// Lookup list for the add-on's companies, searched by Codigo or NomeDaEmpresa.
    /// </summary>
    public class ListaDeSelecaoParametroEmpresaLocal : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default search field is Codigo; a caller can pass another column name.
        /// </summary>
        public ListaDeSelecaoParametroEmpresaLocal(string campoPadraoPesquisa = "Codigo")
        {
            var colunas = new List<CampoColuna>();
            // Codigo is an integer column 10 wide; the name column is alphanumeric and 100 wide.
            colunas.Add(new CampoColuna().Para<EmpresaLocal, object>(c => c.Codigo, "Codigo", TipoDaColuna.ft_Integer, 10));
            colunas.Add(new CampoColuna().Para<EmpresaLocal, object>(c => c.NomeDaEmpresa, "NomeDaEmpresa", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Empresas";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
