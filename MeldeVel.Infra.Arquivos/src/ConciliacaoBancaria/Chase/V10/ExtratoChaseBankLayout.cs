/*
 * Describes the Chase statement layout under bank code 10002, mapping four transaction-type keys
 * to a description and to a debit or credit situation. CREDIT is the only key marked as a credit,
 * and DEBIT and both check keys are debits.
 */
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10
{
    public class ExtratoChaseBankLayout : ILayoutDeExtrato
    {
        public string CodigoDoLayout => @"10002_EXT_CHASE";
        public string DescricaoDoLayout => @"Extrato Chase Bank";
        public List<string> CodigosDeBanco => new List<string> { "10002" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        public Dictionary<string, string> ObterCategorias()
        {
            // The default comparer is case-sensitive, so a lookup of debit in lower case finds
            // nothing. DSLIP and CHECK share the description Cheques.
            var dicCategoriasLayoutChaseBankExtrato = new Dictionary<string, string>
            {
                { @"DEBIT", "Debito"                    },
                { @"CREDIT", "Cretido"                  },
                { @"DSLIP", "Cheques"                   },
                { @"CHECK", "Cheques"                  },
            };

            return dicCategoriasLayoutChaseBankExtrato;
        }

        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            // The V20 reader looks up BAI codes in this table by exact key. A code that isn't one
            // of these four gets the default pair, and with it situation 0.
            var dicSituacaoLayoutChaseBankExtrato = new Dictionary<string, int>
            {
                { @"DEBIT", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()               },
                { @"CREDIT", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()             },
                { @"DSLIP", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()               },
                { @"CHECK", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()               },
            };

            return dicSituacaoLayoutChaseBankExtrato;
        }
    }
}
