/*
 * Supplies the fixed description of one statement layout: its code, display name, bank code 107,
 * country BR and layout kind. It also supplies two lookup tables keyed by the same three-digit
 * category codes. ObterCategorias gives the text for a category, and ObterSituacaoDasCategorias
 * says whether that category is a debit or a credit, so the two tables must keep identical keys.
 * Every member builds fresh objects on each call, so callers may change what they receive without
 * affecting later calls.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240
{
    public class ExtratoCnab240BocomLayout : ILayoutDeExtrato
    {
        /// <summary>
        /// Fixed code whose leading 107 matches the bank code listed below and the line prefix the
        /// reader checks.
        /// </summary>
        public string CodigoDoLayout => $"107_EXT_240";
        public string DescricaoDoLayout => "Extrato Cnab 240 Bocom";
        /// <summary>
        /// A new list is created on every read, so adding to it here has no lasting effect.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "107" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Exposed as an int through the To&lt;int&gt; extension over the generic layout-kind enum,
        /// rather than as the enum itself.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        /// <summary>
        /// Keys in the 1xx range cover debit categories, keys in the 2xx range cover credit
        /// categories, and 000 marks an unspecified one. Some descriptions repeat across the two
        /// ranges, such as Estornos under 103 and 204, so the key, not the text, identifies the
        /// category.
        /// </summary>
        public Dictionary<string, string> ObterCategorias()
        {

            // Code 116 does not appear, so a lookup for it, like any code outside this table,
            // finds nothing, and the Dictionary indexer throws KeyNotFoundException for such a
            // code.
            var lista = new Dictionary<string, string>()
            {
               { "000","Não informado"},
               { "101","Cheque Compensado"},
               { "102","Encargos"},
               { "103","Estornos"},
               { "104","Lançamento Avisado"},
               { "105","Tarifas"},
               { "106","Aplicação"},
               { "107","Empréstimo / Financiamento"},
               { "108","Câmbio"},
               { "109","CPMF"},
               { "110","IOF"},
               { "111","Imposto de Renda"},
               { "112","Pagamento Fornecedores"},
               { "113","Pagamentos Salário"},
               { "114","Saque Eletrônico"},
               { "115","Ações"},
               { "117","Transferência entre Contas"},
               { "118","Devolução da Compensação"},
               { "119","Devolução de Cheque Depositado"},
               { "120","Transferência Interbancária (DOC, TED, Pix)"},
               { "121","Antecipação a Fornecedores"},
               { "122","OC / AEROPS"},
               { "123","Saque em Espécie"},
               { "124","Cheque Pago"},
               { "125","Pagamentos Diversos"},
               { "126","Pagamento de Tributos"},
               { "127","Cartão de crédito - Pagamento de fatura de cartão de crédito da própria IF"},
               { "201","Depósito em Cheque"},
               { "202","Crédito de Cobrança"},
               { "203","Devolução de Cheques"},
               { "204","Estornos"},
               { "205","Lançamento Avisado"},
               { "206","Resgate de Aplicação"},
               { "207","Empréstimo / Financiamento"},
               { "208","Câmbio"},
               { "209","Transferência Interbancária (DOC, TED, Pix)"},
               { "210","Ações"},
               { "211","Dividendos"},
               { "212","Seguro"},
               { "213","Transferência entre Contas"},
               { "214","Depósitos Especiais"},
               { "215","Devolução da Compensação"},
               { "216","OCT"},
               { "217","Pagamentos Fornecedores"},
               { "218","Pagamentos Diversos"},
               { "219","Recebimento de Salário"},
               { "220","Depósito em Espécie"},
               { "221","Pagamento de Tributos"},
               { "222","Cartão de Crédito - Recebíveis de cartão de crédito"},
               { "223","Crédito Pix via QrCode"}
            };

            return lista;
        }

        /// <summary>
        /// Maps each category code to the integer of its debit or credit kind by key range: 000 is
        /// unspecified, every key from 101 to 127 is a debit and every key from 201 to 223 is a
        /// credit. For example, 120 gives the Debito value and 209 the Credito value, although both
        /// describe interbank transfers.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            // Any key added to ObterCategorias needs a matching entry here, or that category would
            // have a description but no debit or credit kind.
            var lista = new Dictionary<string, int>()
            {
               { "000",ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
               { "101",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "102",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "103",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "104",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "105",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "106",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "107",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "108",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "109",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "110",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "111",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "112",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "113",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "114",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "115",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "117",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "118",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "119",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "120",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "121",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "122",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "123",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "124",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "125",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "126",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "127",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
               { "201",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "202",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "203",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "204",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "205",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "206",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "207",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "208",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "209",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "210",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "211",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "212",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "213",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "214",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "215",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "216",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "217",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "218",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "219",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "220",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "221",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "222",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
               { "223",ExtratoTipoDebitoCreditoEnum.Credito.To<int>()}
            };

            // Returned as a new instance on each call, like the category table.
            return lista;
        }
    }
}
