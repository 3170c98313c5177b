/*
 * Describes the standard OFX bank statement layout: its code, its description, the bank codes and
 * country it is offered for, and two maps keyed by the OFX transaction type (TRNTYPE). One map
 * gives a display category. The other says whether an entry is a debit, a credit or not informed,
 * and the OFX reader uses it to classify each transaction.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx
{
    public class ExtratoPadraoOfxLayout : ILayoutDeExtrato
    {
        public string CodigoDoLayout => "9999_OFX";

        public string DescricaoDoLayout => "Extrato Padrão OFX";

        /// <summary>
        /// Expression-bodied, so every read builds a fresh list; adding to the returned list does
        /// not change the layout.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "655", "218", "341", "665","237","756",
                                                                   "001", "077","208","422","133","033",
                                                                   "274","104","748","707","301","745",
                                                                   "246","084"
                                                                 };
        public List<string> Paises => new List<string>() { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();
        public Dictionary<string, string> ObterCategorias()
        {
            var dicionario = new Dictionary<string, string>()
            {
                { "DEBIT", "Debito" },
                { "PAYMENT", "Pagamento" },
                { "CREDIT", "Credito" },
                { "FEE", "Taxa" },
                { "DSLIP", "Cheques" },
                { "DEP", "Deposito" },
                { "XFER", "Transferencia" },
                { "OTHER", "Outros" },
            };

            return dicionario;
        }

        /// <summary>
        /// Keys must match TRNTYPE exactly, case included; XFER maps to debit here, and the reader
        /// replaces that for bank 001.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            var dicionario = new Dictionary<string, int>()
            {
                { "DEBIT", ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
                { "PAYMENT", ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
                { "CREDIT", ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
                { "FEE", ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
                { "DSLIP", ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
                { "DEP", ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
                { "XFER",ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
                { "OTHER", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            };

            return dicionario;
        }
    }
}
