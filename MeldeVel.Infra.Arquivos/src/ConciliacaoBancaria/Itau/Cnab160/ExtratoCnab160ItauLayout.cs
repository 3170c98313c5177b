/*
 * Describes the Itau CNAB 160 statement layout to the rest of the system: a fixed layout code and
 * description, bank code 341, country BR and the statement layout type as an int. ObterCategorias
 * and ObterSituacaoDasCategorias share the same keys, D, T and F, so one gives a category's
 * display name and the other its debit or credit situation.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160
{
    public class ExtratoCnab160ItauLayout : ILayoutDeExtrato
    {
        public string CodigoDoLayout
        {
            get { return @"341_EXT_160"; }
        }

        public string DescricaoDoLayout
        {
            get { return @"Extrato Cnab 160 Itau"; }
        }

        public List<string> CodigosDeBanco
        {
            // A new list is built on each read, so a caller that edits the returned list changes
            // nothing for later reads.
            get { return new List<string> { @"341" }; }
        }

        public List<string> Paises
        {
            get { return new List<string> { @"BR" }; }
        }

        public int TipoLayout
        {
            get { return EnumTipoLayoutGenerico.LayoutExtrato.To<int>(); }
        }

        public Dictionary<string, string> ObterCategorias()
        {
            var tiposTransferencia = new Dictionary<string, string>
            {
                { @"D", @"DOC" },
                { @"T", @"TED" },
                { @"F", @"Transferência (crédito em conta)" },
            };

            return tiposTransferencia;
        }

        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            // The keys must stay in step with ObterCategorias; all three map to credit, so none of
            // these categories is treated as a debit.
            var operacao = new Dictionary<string, int>
            {
                { @"D", ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
                { @"T", ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
                { @"F", ExtratoTipoDebitoCreditoEnum.Credito.To<int>() }
            };

            return operacao;
        }
    }
}
