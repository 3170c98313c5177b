/*
 * Describes one payment layout as fixed values: a layout code and description, three bank codes,
 * three country codes, and a type meaning both remittance and return. It also builds lookup tables
 * for payment purpose codes, for the one occurrence code "00" and for that code's situation. Every
 * getter and method builds a new list or dictionary on each call, so a caller that changes the
 * result does not affect later callers. Nothing here is stored between calls.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3
{
    public class CitiBankEmeaXmlV3Layout : ILayoutDePagamento, ILayoutBancario
    {
        public string CodigoDoLayout
        {
            get { return "EMEA_XMLV3"; }
        }

        public string DescricaoDoLayout
        {
            get { return "Citibank EMEA Xml V3"; }
        }

        public List<string> CodigosDeBanco
        {
            // A fresh list is created on every read, so adding or removing codes on the result has
            // no effect on the layout.
            get { return new List<string>() { "999", "899", "799" }; }
        }

        public List<string> Paises
        {
            get { return new List<string>() { "FR", "ES", "NL" }; }
        }

        public int TipoLayout
        {
            // The enum member is turned into its int value through the To<int> extension, so
            // callers compare layout types as plain integers.
            get { return EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>(); }
        }

        public Dictionary<string, string> ObterFinalidades()
        {
            // Maps each purpose code to its English label: four-letter codes such as "SLRY" first,
            // then "E01" to "E15". Keys must stay unique, because a repeated key in this
            // initializer throws ArgumentException when the method runs.
            var finalidades = new Dictionary<string, string>
            {
                {"CACC","Current"}, {"CASH","Cash Payment"}, {"CHAR","Charges"}, {"CISH","CashIncome"},
                {"COMM","Commission"}, {"LOAN","Loan"}, {"MGLD","Marginal Lending"}, {"MOMA","Money Market"},
                {"NREX","Non Resident External"}, {"ODFT","Overdraft"}, {"ONDP","Over Night Deposit"},
                {"SACC","Settlement"}, {"SLRY","Salary"}, {"SVGS","Savings"}, {"TAXE","Tax"}, {"TRAS","Cash Trading"},
                {"E01","Goods"}, {"E02","Transportation services"}, {"E03","IT and communication services"},
                {"E04","Construction services"},
                {
                    "E05",
                    "Royalties and license fees, acquisition/disposal and usage of rights to explore resources, franchising and other property rights"
                }
                , {"E06","Tourism services"},
                {"E07","Other services (including business and professional services, financial and insurance services, advertising, R&D, government services)"}
                , {"E08","Investment income (including dividends and interest)"},
                {
                    "E09",
                    "Personal transfers (incl. remittances, salaries, pensions, gambling/lottery, taxes on income/wealth, social contributions/benefits incl. social security/pension funds...)"
                }
                , {"E10","Investment in enterprises of the same group (equity participations, loans, deposits and netting procedures towards affiliates and fellow enterprises)"},
                {"E11","Disinvestment by enterprises of the same group (equity participations, loans, deposits and netting procedures towards a parent company) "},
                {"E12","Real estate transactions"}, {"E13","Equity and debt securities"}, {"E14","Financial derivatives"},
                {"E15","Loans and deposits with counterparts not belonging to the same group"}
            };

            // A new dictionary is returned on every call, so callers may change it freely.
            return finalidades;
        }

        /// <summary>
        /// Get-only auto-property with no constructor to set it, so it always reads false.
        /// </summary>
        public bool PixImplementado { get; }

        public Dictionary<string, string> ObterOcorrencias()
        {
            // "00" is the only occurrence code this layout reports.
            var ocorrencias = new Dictionary<string, string>
            {
                {"00","Ocorrência Padrão"}
            };

            return ocorrencias;
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Its keys match ObterOcorrencias, so "00" maps to the situation Nenhuma as an int.
            var ocorrencias = new Dictionary<string, int>
            {
                {"00",Bancos.Ocorrencias.SituacaoDaOcorrenciaEnum.Nenhuma.To<int>()},
            };

            return ocorrencias;
        }
    }
}
