/*
 * Describes the Votorantim CNAB 240 statement layout: its code, description, bank codes, countries
 * and generic layout type. It also holds two tables keyed by the same three-digit category codes,
 * one giving a text label and one giving debit, credit or not informed. A reader whose
 * LayoutBancario returns this layout is registered by the factory under CodigoDoLayout, and is
 * chosen when ExtratoArquivo.LayoutDeExtrato holds that code. Each member builds its value anew on
 * every access, so changes to a returned list or dictionary are not kept.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Votorantim.Cnab240
{
    /// <summary>
    /// Holds no state; every member is computed, so any instance gives the same answers.
    /// </summary>
    public class ExtratoCnab240VotorantimLayout : ILayoutDeExtrato
    {
        /// <summary>
        /// The factory's code-to-type map and ExtratoArquivo's layout lookup both use this key. It
        /// must stay unique among readers and match what callers store in LayoutDeExtrato.
        /// </summary>
        public string CodigoDoLayout => "655_EXT_240";

        public string DescricaoDoLayout => "Extrato Cnab 240 Votorantim";

        /// <summary>
        /// A new list is created on each read, so adding to it has no lasting effect; Paises
        /// behaves the same way.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "655" };

        public List<string> Paises => new List<string> { "BR" };

        /// <summary>
        /// Turned into an int by the To extension from MeldeVel.Infra.Tipos.Extensoes, so it
        /// carries the numeric value of LayoutExtrato.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();
        /// <summary>
        /// Returns code to label, with codes 000, 101 to 122 and 201 to 219, and no entry for 116.
        /// Apart from 000, each label is padded with trailing spaces to one width, so trim it
        /// before showing or comparing. Indexing an absent code such as 116 throws
        /// KeyNotFoundException, so codes read from a file are better looked up with TryGetValue.
        /// </summary>
        public Dictionary<string, string> ObterCategorias()
        {
            // A new category needs a matching entry in ObterSituacaoDasCategorias, or the two key
            // sets stop being equal.
            var categorias = new Dictionary<string, string>
            {
                ["000"] = "Não informado",
                ["101"] = "cheques                                ",
                ["102"] = "encargos                               ",
                ["103"] = "estornos                               ",
                ["104"] = "lançamento avisado                     ",
                ["105"] = "tarifas                                ",
                ["106"] = "aplicação                              ",
                ["107"] = "empréstimo/financiamento               ",
                ["108"] = "câmbio                                 ",
                ["109"] = "CPMF                                   ",
                ["110"] = "IOF                                    ",
                ["111"] = "imposto de renda                       ",
                ["112"] = "pagamento fornecedores                 ",
                ["113"] = "pagamento funcionários                 ",
                ["114"] = "saque eletrônico                       ",
                ["115"] = "ações                                  ",
                ["117"] = "transferência entre contas             ",
                ["118"] = "devolução da compensação               ",
                ["119"] = "devolução de cheque depositado         ",
                ["120"] = "transferência interbancária (DOC/TED)  ",
                ["121"] = "antecipação a fornecedores             ",
                ["122"] = "OC/AEROPS                              ",
                ["201"] = "depósitos                              ",
                ["202"] = "líquido de cobrança                    ",
                ["203"] = "devolução de cheques                   ",
                ["204"] = "estorno                                ",
                ["205"] = "lançamentos avisado                    ",
                ["206"] = "resgate de aplicação                   ",
                ["207"] = "empréstimo / financiamento             ",
                ["208"] = "câmbio                                 ",
                ["209"] = "transferência interbancária(DOC / TED) ",
                ["210"] = "ações                                  ",
                ["211"] = "dividendos                             ",
                ["212"] = "seguro                                 ",
                ["213"] = "transferência entre contas             ",
                ["214"] = "depósitos especiais                    ",
                ["215"] = "devolução da compensação               ",
                ["216"] = "OCT                                    ",
                ["217"] = "Pagamentos Fornecedores                ",
                ["218"] = "Pagamentos Diversos                    ",
                ["219"] = "Pagamentos Salários                    "
            };

            return categorias;
        }

        /// <summary>
        /// Uses exactly the same keys as ObterCategorias, so a code found in one is found in the
        /// other. Every 1xx code maps to Debito, every 2xx code to Credito, and 000 to
        /// NaoInformado. For example, 108 yields Debito and 208 yields Credito, though both are
        /// labelled câmbio. The values are the enum members turned into int by To.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            var situacaoDasCategorias = new Dictionary<string, int>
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
                ["117"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["118"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["119"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["120"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["121"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
                ["122"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>(),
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
                ["219"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()
            };

            return situacaoDasCategorias;
        }
    }
}
