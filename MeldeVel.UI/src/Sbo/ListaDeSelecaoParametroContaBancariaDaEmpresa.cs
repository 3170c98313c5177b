/*
 * Describes the selection list for the company's bank accounts: seven alphanumeric columns bound
 * to ContaBancariaDaEmpresa, covering bank, agency, account number and name, ledger account and
 * its name, and country.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.Sbo
{
    public class ListaDeSelecaoParametroContaBancariaDaEmpresa : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The search field defaults to NumeroDaConta, the property behind the Nº Conta Bancária
        /// column, and not to Codigo. A caller can pass another field name.
        /// </summary>
        public ListaDeSelecaoParametroContaBancariaDaEmpresa(string campoPadraoPesquisa = "NumeroDaConta") 
        {
            var colunas = new List<CampoColuna>();
            // The list keeps the columns in the order they are added, from the bank code first to
            // the country code last.
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.CodigoDoBanco, "Banco", TipoDaColuna.ft_AlphaNumeric, 10));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.NumeroDaAgencia, "Agência", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.NumeroDaConta, "Nº Conta Bancária", TipoDaColuna.ft_AlphaNumeric, 20));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.NomeDaConta, "Nome da Conta", TipoDaColuna.ft_AlphaNumeric, 50));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.ContaContabil, "Conta Contábil", TipoDaColuna.ft_AlphaNumeric, 30));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.ContaContabilNome, "Conta Contábil Nome", TipoDaColuna.ft_AlphaNumeric, 100));
            colunas.Add(new CampoColuna().Para<ContaBancariaDaEmpresa, object>(c => c.CodigoDoPais, "País", TipoDaColuna.ft_AlphaNumeric, 10));
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Contas Bancárias da Empresa";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
