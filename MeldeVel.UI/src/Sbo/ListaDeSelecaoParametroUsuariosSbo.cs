/*
 * Supplies, through IListaDeSelecaoParametro, the title, the columns and the starting search field
 * of a lookup over UsuarioSbo. There are two alphanumeric columns: UsuarioCodigo with size 25 and
 * Nome with size 155, each bound to the matching property.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for the SAP users, searched by user code or name.
    /// </summary>
    public class ListaDeSelecaoParametroUsuariosSbo : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default "UsuarioCodigo" equals the first column's name; any argument is stored
        /// unchecked.
        /// </summary>
        public ListaDeSelecaoParametroUsuariosSbo(string campoPadraoPesquisa = "UsuarioCodigo")
        {
            // A fresh list per instance, so changes to Colunas stay local.
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<UsuarioSbo, object>(c => c.UsuarioCodigo, "UsuarioCodigo", TipoDaColuna.ft_AlphaNumeric, 25));
            colunas.Add(new CampoColuna().Para<UsuarioSbo, object>(c => c.Nome, "Nome", TipoDaColuna.ft_AlphaNumeric, 155));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Usuários";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
