/*
 * Describes a selection list of B1Bank portfolios for the shared selection screen: a window title,
 * six text columns taken from portfolio properties and the field searched first. Each column pairs
 * a property with a header and a width, from 20 to 100.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;

namespace MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao.BoletosB1Bank
{
    public class ListaDeSelecaoParametroCarteiraB1Bank : IListaDeSelecaoParametro
    {
        /// <summary>
        /// Searching starts on the code column unless the caller names another field.
        /// </summary>
        public ListaDeSelecaoParametroCarteiraB1Bank(string campoPadraoPesquisa = nameof(CarteiraB1Bank.Codigo))
        {
            var colunas = new List<CampoColuna>
            {
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Codigo, "Código", TipoDaColuna.ft_AlphaNumeric, 20),
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Descricao, "Descrição", TipoDaColuna.ft_AlphaNumeric, 100),
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Convenio, "Convênio", TipoDaColuna.ft_AlphaNumeric, 20),
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Agencia, "Agência", TipoDaColuna.ft_AlphaNumeric, 20),
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Conta, "Conta", TipoDaColuna.ft_AlphaNumeric, 20),
                new CampoColuna().Para<CarteiraB1Bank, object>(c => c.Layout, "Layout", TipoDaColuna.ft_AlphaNumeric, 20),
            };

            // Both values are stored once here and only exposed through getters afterwards.
            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Carteiras B1Bank";
        public string CampoPadraoPesquisa { get; }
        public List<CampoColuna> Colunas { get; }
    }
}
