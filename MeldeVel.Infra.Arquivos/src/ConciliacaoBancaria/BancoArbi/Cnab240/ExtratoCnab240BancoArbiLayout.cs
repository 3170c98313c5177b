/*
 * Declares the bank statement layout for code 213 in CNAB 240 format, identified by the layout
 * code and description, with country BR and type LayoutExtrato. Its two methods return
 * dictionaries over the same set of three-digit category codes. One maps each code to a readable
 * description, the other to a debit or credit flag, so a caller can look up both with the same
 * code. Each property and method builds a new collection on every access, so a caller may change
 * what it gets without affecting later calls.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoArbi.Cnab240
{
    public class ExtratoCnab240BancoArbiLayout : ILayoutDeExtrato, ILayoutBancario
    {

        /// <summary>
        /// Composed of the bank code "213" followed by the statement and 240 markers; the same
        /// "213" appears in CodigosDeBanco.
        /// </summary>
        public string CodigoDoLayout => "213_EXT_240";

        public string DescricaoDoLayout => "Extrato Cnab 240 Banco Arbi";

        /// <summary>
        /// A new list is created on each read, so adding to the returned list has no effect on the
        /// layout.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "213" };

        public List<string> Paises => new List<string> { "BR" };

        /// <summary>
        /// Stored as the To&lt;int&gt;() result of the enum member, so comparisons against this
        /// property are done with ints.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        /// <summary>
        /// Builds a new code-to-description map on each call. Codes 1xx are the debit categories
        /// and 2xx the credit ones. Several descriptions repeat across the two ranges (for example
        /// "Estornos" under 103 and 204), so the code, not the text, tells them apart. Only the
        /// codes listed here are keys: an unlisted code such as "224" makes the indexer throw
        /// KeyNotFoundException, so lookups of codes read from a file need TryGetValue or
        /// ContainsKey.
        /// </summary>
        public Dictionary<string, string> ObterCategorias()
        {
            Dictionary<string, string> categorias = new Dictionary<string, string>();

            // The indexer assignment overwrites an existing key instead of throwing as Add would,
            // so a repeated code would silently keep only its last description.
            categorias["000"] = "Não informado";
            categorias["101"] = "Cheque Compensado";
            categorias["102"] = "Encargos";
            categorias["103"] = "Estornos";
            categorias["104"] = "Lançamento Avisado";
            categorias["105"] = "Tarifas";
            categorias["106"] = "Aplicação";
            categorias["107"] = "Empréstimo / Financiamento";
            categorias["108"] = "Câmbio";
            categorias["109"] = "CPMF";
            categorias["110"] = "IOF";
            categorias["111"] = "Imposto de Renda";
            categorias["112"] = "Pagamento Fornecedores";
            categorias["113"] = "Pagamentos Salário";
            categorias["114"] = "Saque Eletrônico";
            categorias["115"] = "Ações";
            categorias["117"] = "Transferência entre Contas";
            categorias["118"] = "Devolução da Compensação";
            categorias["119"] = "Devolução de Cheque Depositado";
            categorias["120"] = "Transferência Interbancária (DOC, TED, Pix)";
            categorias["121"] = "Antecipação a Fornecedores";
            categorias["122"] = "OC / AEROPS";
            categorias["123"] = "Saque em Espécie";
            categorias["124"] = "Cheque Pago";
            categorias["125"] = "Pagamentos Diversos";
            categorias["126"] = "Pagamento de Tributos";
            categorias["127"] = "Cartão de Crédito - Pagamento de fatura de cartão de crédito da própria IF";
            categorias["201"] = "Depósito em Cheque";
            categorias["202"] = "Crédito de Cobrança";
            categorias["203"] = "Devolução de Cheques";
            categorias["204"] = "Estornos";
            categorias["205"] = "Lançamento Avisado";
            categorias["206"] = "Resgate de Aplicação";
            categorias["207"] = "Empréstimo / Financiamento";
            categorias["208"] = "Câmbio";
            categorias["209"] = "Transferência Interbancária (DOC, TED, Pix)";
            categorias["210"] = "Ações";
            categorias["211"] = "Dividendos";
            categorias["212"] = "Seguro";
            categorias["213"] = "Transferência entre Contas";
            categorias["214"] = "Depósitos Especiais";
            categorias["215"] = "Devolução da Compensação";
            categorias["216"] = "OCT";
            categorias["217"] = "Pagamentos Fornecedores";
            categorias["218"] = "Pagamentos Diversos";
            categorias["219"] = "Recebimento de Salário";
            categorias["220"] = "Depósito em Espécie";
            categorias["221"] = "Pagamento de Tributos";
            categorias["222"] = "Cartão de Crédito - Recebíveis de cartão de crédito";
            categorias["223"] = "Crédito Pix via QrCode";

            return categorias;
        }

        /// <summary>
        /// Returns the debit or credit flag for each category, using the same keys as
        /// ObterCategorias. Adding a code to one method without the other leaves that code with a
        /// description but no flag, or the reverse. The rule is by range: "000" is NaoInformado,
        /// every 1xx code is Debito and every 2xx code is Credito. For example, "120" and "209"
        /// share the same description but map to Debito and Credito respectively.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            Dictionary<string, int> categorias = new Dictionary<string, int>();

            categorias["000"] = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
            categorias["101"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["102"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["103"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["104"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["105"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["106"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["107"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["108"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["109"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["110"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["111"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["112"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["113"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["114"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["115"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["117"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["118"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["119"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["120"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["121"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["122"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["123"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["124"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["125"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["126"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["127"] = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            categorias["201"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["202"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["203"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["204"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["205"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["206"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["207"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["208"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["209"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["210"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["211"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["212"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["213"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["214"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["215"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["216"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["217"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["218"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["219"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["220"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["221"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["222"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
            categorias["223"] = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();

            return categorias;
        }


    }
}
