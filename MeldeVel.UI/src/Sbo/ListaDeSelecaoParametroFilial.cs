/*
 * Describes the branch selection list: the title Filial, and five columns bound to Filial for
 * code, branch name, alias, Cnpj and company name.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroFilial : IListaDeSelecaoParametro
    {
        public ListaDeSelecaoParametroFilial(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            // Codigo is the only column typed ft_Float; all the other columns are ft_AlphaNumeric.
            // The search field defaults to Codigo unless the caller supplies another one.
            colunas.Add(new CampoColuna().Para<Filial, object>(c => c.Codigo, "Código", TipoDaColuna.ft_Float, 10));
            colunas.Add(new CampoColuna().Para<Filial, object>(c => c.NomeDaFilial, "Nome da Filial", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<Filial, object>(c => c.AliasName, "Alias da Filial", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<Filial, object>(c => c.Cnpj, "Cnpj", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<Filial, object>(c => c.NomeDaEmpresa, "Nome da Empresa", TipoDaColuna.ft_AlphaNumeric, 100));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Filial";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
