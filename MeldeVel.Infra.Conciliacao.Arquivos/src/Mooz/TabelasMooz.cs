/*
 * Supplies the fixed code tables for one card operator whose code is "027". That code is the only
 * key returned by ObterOperadoras and the Operadora value of every entry in the other tables.
 * Brands, products, adjustment types, capture types and transaction types are filled lists of
 * code, operator and description. Adjustment reasons, the reason-to-type relation and credit
 * statuses come back empty. Every method builds a new collection on each call, so a caller can
 * change what it receives without affecting later calls. Codes are zero-padded strings: three
 * digits for brands and products, two digits elsewhere.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz
{
    /// <summary>
    /// Overrides each table of TabelasOperadoraCartao with data for this one operator; nothing is
    /// cached, so each call allocates the full list again.
    /// </summary>
    public class TabelasMooz : TabelasOperadoraCartao
    {
        /// <summary>
        /// Returns thirteen brands whose codes have gaps and are not in numeric order ("029" comes
        /// before "025"), so code that relies on position or on sorted codes has to sort or search
        /// by Codigo itself.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            // Built as a list literal on each call; adding a brand here does not change
            // ObterProdutos, which keeps its own copy of the same codes.
            return new List<BandeiraCartao>
            {
                new BandeiraCartao
                {
                    // Codigo is the three-digit brand code as text with its leading zeros kept;
                    // Operadora stays "027" so the entry belongs to the operator listed by
                    // ObterOperadoras.
                    Codigo = "001",
                    Operadora = "027",
                    Descricao = "Visa"
                },

                new BandeiraCartao
                {
                    Codigo = "002",
                    Operadora = "027",
                    Descricao = "Mastercard"
                },

                new BandeiraCartao
                {
                    Codigo = "003",
                    Operadora = "027",
                    Descricao = "Amex"
                },

                new BandeiraCartao
                {
                    Codigo = "005",
                    Operadora = "027",
                    Descricao = "Hipercard"
                },

                new BandeiraCartao
                {
                    Codigo = "006",
                    Operadora = "027",
                    Descricao = "SoroCred"
                },

                new BandeiraCartao
                {
                    Codigo = "007",
                    Operadora = "027",
                    Descricao = "ELO"
                },

                new BandeiraCartao
                {
                    Codigo = "009",
                    Operadora = "027",
                    Descricao = "Diners"
                },

                new BandeiraCartao
                {
                    Codigo = "011",
                    Operadora = "027",
                    Descricao = "Agiplan"
                },

                new BandeiraCartao
                {
                    Codigo = "015",
                    Operadora = "027",
                    Descricao = "Banescard"
                },

                new BandeiraCartao
                {
                    Codigo = "023",
                    Operadora = "027",
                    Descricao = "Cabal"
                },
                 new BandeiraCartao
                 {
                    Codigo = "029",
                    Operadora = "027",
                    Descricao = "Mais"
                 },
                 new BandeiraCartao
                 {
                    Codigo = "025",
                    Operadora = "027",
                    Descricao = "Esplanada"
                 },
                 new BandeiraCartao
                 {
                    Codigo = "064",
                    Operadora = "027",
                    Descricao = "Credz"
                 }
            };
        }

        /// <summary>
        /// Returns an empty list, so consumers get zero adjustment reasons for this operator.
        /// </summary>
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            return new List<MotivoAjusteCartao>
            {
            };
        }

        /// <summary>
        /// Maps operator code to display name; it holds one entry, and "027" is the key that every
        /// other table in this class uses as Operadora.
        /// </summary>
        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>
            {
                ["027"] = "Mooz"
            };
        }

        /// <summary>
        /// Mirrors ObterBandeiras entry for entry, with the same thirteen codes, order and
        /// descriptions, only typed as products, so a product and a brand with equal Codigo carry
        /// the same name.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            // Kept as a separate literal instead of being derived from the brand list, so a new
            // brand must be added in both methods to appear in both tables.
            return new List<ProdutoDoCartao>
            {
                new ProdutoDoCartao
                {
                    // Same three-digit zero-padded code as the brand with this description.
                    Codigo = "001",
                    Operadora = "027",
                    Descricao = "Visa"
                },

                new ProdutoDoCartao
                {
                    Codigo = "002",
                    Operadora = "027",
                    Descricao = "Mastercard"
                },

                new ProdutoDoCartao
                {
                    Codigo = "003",
                    Operadora = "027",
                    Descricao = "Amex"
                },

                new ProdutoDoCartao
                {
                    Codigo = "005",
                    Operadora = "027",
                    Descricao = "Hipercard"
                },

                new ProdutoDoCartao
                {
                    Codigo = "006",
                    Operadora = "027",
                    Descricao = "SoroCred"
                },

                new ProdutoDoCartao
                {
                    Codigo = "007",
                    Operadora = "027",
                    Descricao = "ELO"
                },

                new ProdutoDoCartao
                {
                    Codigo = "009",
                    Operadora = "027",
                    Descricao = "Diners"
                },

                new ProdutoDoCartao
                {
                    Codigo = "011",
                    Operadora = "027",
                    Descricao = "Agiplan"
                },

                new ProdutoDoCartao
                {
                    Codigo = "015",
                    Operadora = "027",
                    Descricao = "Banescard"
                },

                new ProdutoDoCartao
                {
                    Codigo = "023",
                    Operadora = "027",
                    Descricao = "Cabal"
                },
                 new ProdutoDoCartao
                 {
                    Codigo = "029",
                    Operadora = "027",
                    Descricao = "Mais"
                 },

                 new ProdutoDoCartao
                 {
                    Codigo = "025",
                    Operadora = "027",
                    Descricao = "Esplanada"
                 },

                  new ProdutoDoCartao
                  {
                    Codigo = "064",
                    Operadora = "027",
                    Descricao = "Credz"
                  }

            };
        }

        /// <summary>
        /// No reason-to-type pairs are defined, in line with ObterMotivosDeAjuste returning no
        /// reasons at all.
        /// </summary>
        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return new List<TipoMotivoAjusteCartao>();
        }

        /// <summary>
        /// Returns an empty list, so no credit status codes are described for this operator.
        /// </summary>
        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            return new List<StatusDoCreditoCartao>();
        }
        /// <summary>
        /// Adjustment types use two-digit codes from "01" upward; seven entries are returned.
        /// </summary>
        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return new List<TipoAjusteCartao>
            {
                new TipoAjusteCartao
                {
                    // Two-digit code with a leading zero; the description is the text shown for
                    // it.
                    Codigo = "01",
                    Operadora = "027",
                    Descricao = "Venda"
                },

                new TipoAjusteCartao
                {
                    Codigo = "02",
                    Operadora = "027",
                    Descricao = "Ajuste"
                },

               new TipoAjusteCartao
               {
                    Codigo = "03",
                    Operadora = "027",
                    Descricao = "Chãrgeback"
               },

               new TipoAjusteCartao
               {
                    Codigo = "04",
                    Operadora = "027",
                    Descricao = "Cancelamento"
               },

               new TipoAjusteCartao
               {
                    Codigo = "05",
                    Operadora = "027",
                    Descricao = "Aceleração"
               },

               new TipoAjusteCartao
               {
                    Codigo = "06",
                    Operadora = "027",
                    Descricao = "Tarifa"
               },
                new TipoAjusteCartao
                {
                    Codigo = "06",
                    Operadora = "027",
                    Descricao = "Mensalidade"
                }
            };
        }

        /// <summary>
        /// Six capture methods with consecutive two-digit codes "01" to "06".
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            // The trailing comma after the last entry is allowed by C# collection initializers and
            // adds no element.
            return new List<TipoCapturaCartao>()
            {
                new TipoCapturaCartao()
                {
                   // Code and operator follow the same padded-string convention as the other
                   // tables.
                   Codigo = "01",
                   Operadora = "027",
                   Descricao = "TEF"
                },

                new TipoCapturaCartao()
                {
                   Codigo = "02",
                   Operadora = "027",
                   Descricao = "POS"
                },

                new TipoCapturaCartao()
                {
                   Codigo = "03",
                   Operadora = "027",
                   Descricao = "WEB"
                },

                new TipoCapturaCartao()
                {
                   Codigo = "04",
                   Operadora = "027",
                   Descricao = "ECOMM"
                },

                new TipoCapturaCartao()
                {
                   Codigo = "05",
                   Operadora = "027",
                   Descricao = "POS SITEF"
                },

                 new TipoCapturaCartao()
                 {
                    Codigo = "06",
                    Operadora = "027",
                    Descricao = "OMNI"
                 },
            };
        }

        /// <summary>
        /// Three transaction types, "01" to "03", told apart as debit, single-payment and
        /// instalment sales by their descriptions.
        /// </summary>
        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return new List<TipoTransacaoCartao>()
                   {
                       new TipoTransacaoCartao
                       {
                           // Descriptions keep their accented characters, so any output they are
                           // written to must use an encoding that supports them.
                           Codigo = "01",
                           Operadora = "027",
                           Descricao = "Débito"
                       },

                       new TipoTransacaoCartao
                       {
                           Codigo = "02",
                           Operadora = "027",
                           Descricao = "A Vista"
                       },

                       new TipoTransacaoCartao
                       {
                           Codigo = "03",
                           Operadora = "027",
                           Descricao = "Parcelada"
                       }
                   };
        }
    }
}
