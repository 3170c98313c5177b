/*
 * Describes one bank statement layout for CNAB 240 files, identified by a fixed layout code, bank
 * code "552" and country "BR". It also supplies two lookup tables keyed by the same three-digit
 * category codes: one maps each code to a readable description, the other maps it to whether the
 * entry is a debit, a credit or not informed. A caller would typically read a category code from a
 * statement line, take its description from ObterCategorias and its debit or credit sense from
 * ObterSituacaoDasCategorias. The class holds no state, so its members can be called in any order.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Milevel.Cnab240
{
    /// <summary>
    /// Implements ILayoutDeExtrato, so it can be handled alongside other statement layouts through
    /// that interface's members.
    /// </summary>
    public class ExtratoCnab240MilevelLayout : ILayoutDeExtrato
    {
        /// <summary>
        /// Constant key for this layout; the bank code "552" is its prefix.
        /// </summary>
        public string CodigoDoLayout => "552_EXT_240";

        public string DescricaoDoLayout => "Extrato Cnab 240 Milevel";

        /// <summary>
        /// The expression body builds a new list on every read, so a caller that changes the
        /// returned list does not affect later reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "552" };

        /// <summary>
        /// Also built fresh on every read; it holds the one country code "BR".
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };

        /// <summary>
        /// Stores the layout kind as the integer form of EnumTipoLayoutGenerico.LayoutExtrato,
        /// produced by the To&lt;int&gt; extension, not as the enum itself.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        /// <summary>
        /// Builds and returns a new map from category code to description on each call, with no
        /// caching and no input.
        /// </summary>
        public Dictionary<string, string> ObterCategorias()
        {
            // The descriptions carry trailing spaces as written, so trim them before comparing or
            // displaying. Codes "127" and "222" are each joined from two literals at compile time.
            // In "127" the first part ends in "fatura" and the second begins with "de", so the
            // text reads "faturade" with no space. In "222" the second literal starts with a
            // space.
            var dicionario = new Dictionary<string, string>
            {
                ["000"] = "Não informado                          ",
                ["101"] = "Cheque Compensado                      ",
                ["102"] = "Encargos                               ",
                ["103"] = "Estornos                               ",
                ["104"] = "Lançamento avisado                     ",
                ["105"] = "Tarifas                                ",
                ["106"] = "Aplicação                              ",
                ["107"] = "Empréstimo/Financiamento               ",
                ["108"] = "Câmbio                                 ",
                ["109"] = "CPMF                                   ",
                ["110"] = "IOF                                    ",
                ["111"] = "Imposto de Renda                       ",
                ["112"] = "Pagamento Fornecedores                 ",
                ["113"] = "Pagamento Salário                      ",
                ["114"] = "Saque Eletrônico                       ",
                ["115"] = "Ações                                  ",
                ["117"] = "Transferência entre Contas             ",
                ["118"] = "Devolução da Compensação               ",
                ["119"] = "Devolução de Cheque Depositado         ",
                ["120"] = "Transferência Interbancária (DOC, TED, PIX)  ",
                ["121"] = "Antecipação a Fornecedores             ",
                ["122"] = "OC/AEROPS                              ",
                ["123"] = "Saque em Espécie                       ",
                ["124"] = "Cheque Pago                            ",
                ["125"] = "Pagamentos                             ",
                ["126"] = "Pagamentos de Tributos                 ",
                ["127"] = "Cartão de Crédito - Pagamento de fatura" +
                          "de cartão de crédito da própria IF               ",
                ["201"] = "Depósito em Cheque                     ",
                ["202"] = "Crédito de Cobrança                    ",
                ["203"] = "Devolução de Cheques                   ",
                ["204"] = "Estorno                                ",
                ["205"] = "Lançamentos Avisado                    ",
                ["206"] = "Resgate de Aplicação                   ",
                ["207"] = "Empréstimo / Financiamento             ",
                ["208"] = "Câmbio                                 ",
                ["209"] = "Transferência Interbancária(DOC, TED,PIX) ",
                ["210"] = "ações                                  ",
                ["211"] = "dividendos                             ",
                ["212"] = "seguro                                 ",
                ["213"] = "transferência entre contas             ",
                ["214"] = "depósitos especiais                    ",
                ["215"] = "devolução da compensação               ",
                ["216"] = "OCT                                    ",
                ["217"] = "Pagamentos Fornecedores                ",
                ["218"] = "Pagamentos Diversos                    ",
                ["219"] = "Recebimento de Salários                ",
                ["220"] = "Depósito em Espécie                    ",
                ["221"] = "Pagamento de Tributos                  ",
                ["222"] = "Cartão de Crédito - Recebíveis de cartão" +
                          " de crédito                                     ",
                ["223"] = "CRÉDITO PIX VIA QR CODE                "
            };
            // A fresh dictionary is returned, so the caller owns it and may add or remove entries
            // freely.
            return dicionario;
        }

        /// <summary>
        /// Builds and returns a new map from category code to the integer value of
        /// ExtratoTipoDebitoCreditoEnum, for sorting statement entries into debits and credits.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            // The rule is set by the first digit of the code. "000" is NaoInformado, codes in the
            // 1xx range are Debito, and codes in the 2xx range are Credito. For example, "105"
            // maps to Debito and "206" maps to Credito. Values are stored as ints, so compare them
            // with the enum's To<int> value rather than the enum member.
            var dicionario = new Dictionary<string, int>
            {
                ["000"] = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>(),

                ["101"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["102"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["103"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["104"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["105"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["106"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["107"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["108"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["109"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["110"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["111"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["112"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["113"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["114"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["115"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["116"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["117"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["118"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["119"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["120"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["121"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["122"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["123"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["124"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["125"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["126"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["127"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),

                ["201"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["202"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["203"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["204"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["205"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["206"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["207"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["208"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["209"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["210"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["211"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["212"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["213"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["214"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["215"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["216"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["217"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["218"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["219"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["220"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["221"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                ["222"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),

                ["223"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()
            };

            // A new instance is returned on each call, like ObterCategorias.
            return dicionario;
        }
    }
}
