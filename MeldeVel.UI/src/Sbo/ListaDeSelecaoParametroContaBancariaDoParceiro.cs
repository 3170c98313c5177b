/*
 * Describes the selection list for a partner's bank accounts: the title Contas Bancárias do
 * Parceiro, and four alphanumeric columns bound to ContaBancariaDoParceiro.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroContaBancariaDoParceiro : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The columns are bank code, agency, account number and account name. Unlike the
        /// company-account list, there are no ledger-account or country columns. The search field
        /// defaults to Codigo.
        /// </summary>
        public ListaDeSelecaoParametroContaBancariaDoParceiro(string campoPadraoPesquisa = "Codigo") 
        {
            var colunas = new List<CampoColuna>();
            colunas.Add(new CampoColuna().Para<ContaBancariaDoParceiro, object>(c => c.CodigoDoBanco, "Banco", TipoDaColuna.ft_AlphaNumeric, 10));
            colunas.Add(new CampoColuna().Para<ContaBancariaDoParceiro, object>(c => c.NumeroDaAgencia, "Agência", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<ContaBancariaDoParceiro, object>(c => c.NumeroDaConta, "Nº Conta Bancária", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<ContaBancariaDoParceiro, object>(c => c.NomeDaConta, "Nome da Conta", TipoDaColuna.ft_AlphaNumeric, 50));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Contas Bancárias do Parceiro";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
