/*
 * Describes the partner lookup screen: the constructor builds five column definitions in display
 * order, each mapping a Parceiro property to a caption, column type and width, then stores them
 * with the default search field, while the screen title is fixed.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// Lookup list for partners. The partner Codigo is declared numeric, width 20.
    /// </summary>
    public class ListaDeSelecaoParametroParceiro : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default "Codigo" is unaccented, unlike the "Código" caption below, and any other
        /// field name a caller passes is stored as given.
        /// </summary>
        public ListaDeSelecaoParametroParceiro(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<Parceiro, object>(c => c.Codigo, "Código", TipoDaColuna.ft_Float, 20));
            colunas.Add(new CampoColuna().Para<Parceiro, object>(c => c.RazaoSocial, "Razão Social", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<Parceiro, object>(c => c.NomeFantasia, "Nome Fantasia", TipoDaColuna.ft_AlphaNumeric, 100));
            // The UF column is 10 wide and the CPF/CNPJ column 20.
            colunas.Add(new CampoColuna().Para<Parceiro, object>(c => c.EstadoUf, "UF", TipoDaColuna.ft_AlphaNumeric, 10));
            colunas.Add(new CampoColuna().Para<Parceiro, object>(c => c.CpfCnpj, "CPF/CNPJ", TipoDaColuna.ft_AlphaNumeric, 20));
            // Colunas returns this same list, so a caller that edits it changes this instance's
            // columns.
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Parceiros";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
