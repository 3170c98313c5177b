/*
 * Describes the Citibank XML V3 payment layout for the GB and US markets: its code, description,
 * bank codes and layout type, plus lookup tables of payment purposes and return occurrences. Every
 * list and dictionary is built anew on each property read or method call, so a caller can change
 * what it gets without affecting later calls.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3
{
    public class CitiBankXmlV3Layout : ILayoutDePagamento

    {
        public string CodigoDoLayout => "US_UK_XMLV3";

        public string DescricaoDoLayout => "Citibank Xml V3";

        /// <summary>
        /// Two bank codes here and two country codes below, each read returning a new list.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "499", "388"};

        public List<string> Paises => new List<string> { "GB", "US" };

        /// <summary>
        /// The int value of the enum member LayoutRemessaERetorno, converted through the To
        /// extension.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        /// <summary>
        /// Maps purpose codes to English descriptions: four-letter account and cash codes first,
        /// then E01 to E15 for categories of cross-border payments. Entries are set through the
        /// indexer, so a repeated key would keep only its last description.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            var finalidades = new Dictionary<string, string>();

            finalidades["CACC"] = "Current";
            finalidades["CASH"] = "Cash Payment";
            finalidades["CHAR"] = "Charges";
            finalidades["CISH"] = "CashIncome";
            finalidades["COMM"] = "Commission";
            finalidades["LOAN"] = "Loan";
            finalidades["MGLD"] = "Marginal Lending";
            finalidades["MOMA"] = "Money Market";
            finalidades["NREX"] = "Non Resident External";
            finalidades["ODFT"] = "Overdraft";
            finalidades["ONDP"] = "Over Night Deposit";
            finalidades["SACC"] = "Settlement";
            finalidades["SLRY"] = "Salary";
            finalidades["SVGS"] = "Savings";
            finalidades["TAXE"] = "Tax";
            finalidades["TRAS"] = "Cash Trading";
            finalidades["E01"] = "Goods";
            finalidades["E02"] = "Transportation services";
            finalidades["E03"] = "IT and communication services";
            finalidades["E04"] = "Construction services";
            finalidades["E05"] = "Royalties and license fees, acquisition/disposal and usage of rights to explore resources, franchising and other property rights";
            finalidades["E06"] = "Tourism services";
            finalidades["E07"] = "Other services (including business and professional services, financial and insurance services, advertising, R&D, government services)";
            finalidades["E08"] = "Investment income (including dividends and interest)";
            finalidades["E09"] = "Personal transfers (incl. remittances, salaries, pensions, gambling/lottery, taxes on income/wealth, social contributions/benefits incl. social security/pension funds...)";
            finalidades["E10"] = "Investment in enterprises of the same group (equity participations, loans, deposits and netting procedures towards affiliates and fellow enterprises)";
            finalidades["E11"] = "Disinvestment by enterprises of the same group (equity participations, loans, deposits and netting procedures towards a parent company) ";
            finalidades["E12"] = "Real estate transactions";
            finalidades["E13"] = "Equity and debt securities";
            finalidades["E14"] = "Financial derivatives";
            finalidades["E15"] = "Loans and deposits with counterparts not belonging to the same group";
            return finalidades;
        }

        public bool PixImplementado => true;

        /// <summary>
        /// Holds a single occurrence, "00", as the default; any other return code has no
        /// description here.
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias()
        {
            var ocorrencias = new Dictionary<string, string>();

            ocorrencias["00"] = "Ocorrência Padrão";
            return ocorrencias;

        }

        /// <summary>
        /// Pairs with ObterOcorrencias: the same single key "00" maps to the int value of
        /// SituacaoDaOcorrenciaEnum.Nenhuma, so the default occurrence carries no status.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            var situacaoOcorrencia = new Dictionary<string, int>();

            situacaoOcorrencia["00"] = SituacaoDaOcorrenciaEnum.Nenhuma.To<int>();
            return situacaoOcorrencia;

        }

    }
}
