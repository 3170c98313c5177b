/*
 * Supplies the fixed reference tables for operator code "019", which ObterOperadoras maps to the
 * name Adyen. The tables cover card brands, products, the capture type, adjustment reasons and
 * types and their pairing, transaction types and credit statuses. Each override builds a new list
 * on every call, so a caller that edits its copy leaves later calls unchanged. Every row carries
 * Operadora "019", which ties it to the single entry of ObterOperadoras. TipoStatusCreditoAdyen
 * holds string constants for two of the credit-status codes.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Adyen
{
    public class TabelasAdyen : TabelasOperadoraCartao
    {
        /// <summary>
        /// Lists four brands with internal codes "1" to "4", and CodigoExterno holds the lowercase
        /// identifier for each. Descriptions are right-padded with spaces to 10 characters, so any
        /// match on Descricao has to trim first. The brand lookup in RetornoBancoRendimento10 trims
        /// this way against its own layout's table.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            return new List<BandeiraCartao>()
            {
                new()
                {
                    Codigo = "1",
                    Operadora = "019",
                    Descricao = "Visa      ",
                    CodigoExterno = "visa"
                },
                new()
                {
                    Codigo = "2",
                    Operadora = "019",
                    Descricao = "Master    ",
                    CodigoExterno = "mc"
                },
                new()
                {
                    Codigo = "3",
                    Operadora = "019",
                    Descricao = "Boleto    ",
                    CodigoExterno = "boleto"
                },
                new()
                {
                    Codigo = "4",
                    Operadora = "019",
                    Descricao = "Amex      ",
                    CodigoExterno = "amex"
                }
            };
        }

        /// <summary>
        /// Product codes "1" to "4" are numbered independently of the brand table, so a product
        /// code alone does not identify a brand. Descriptions are padded to 20 characters, and
        /// "boleto" appears as CodigoExterno both here and among the brands.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            return new List<ProdutoDoCartao>()
            {
                new()
                {
                    Codigo = "1",
                    Operadora = "019",
                    Descricao = "Visa Credito        ",
                    CodigoExterno = "visaclassic"
                },
                new()
                {
                    Codigo = "2",
                    Operadora = "019",
                    Descricao = "Visa Debito         ",
                    CodigoExterno = "visadebit"
                },
                new()
                {
                    Codigo = "3",
                    Operadora = "019",
                    Descricao = "Boleto              ",
                    CodigoExterno = "boleto"
                },
                new()
                {
                    Codigo = "4",
                    Operadora = "019",
                    Descricao = "Master Corporate    ",
                    CodigoExterno = "mccorporate"
                }
            };
        }

        /// <summary>
        /// There is only one capture type, so taking the first row always yields code "1".
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return new List<TipoCapturaCartao>()
            {
                new()
                {
                    Codigo = "1",
                    Operadora = "019",
                    Descricao = "E-Commerce          "
                }
            };
        }

        /// <summary>
        /// Reason "0" is the only reason, and its description keeps one trailing space while the
        /// type description "Outros" below has none, so compare them trimmed.
        /// </summary>
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            return new List<MotivoAjusteCartao>()
            {
                new()
                {
                    Codigo = "0",
                    Operadora = "019",
                    Descricao = "Outros "
                }
            };
        }

        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return new()
            {
                new()
                {
                    Codigo = "0",
                    Operadora = "019",
                    Descricao = "Outros"
                }
            };
        }

        /// <summary>
        /// Pairs reason "0" with type "0"; both codes must exist in the two tables above for the
        /// pair to resolve.
        /// </summary>
        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return new()
            {
                new()
                {
                    MotivoAjuste = "0",
                    Operadora = "019",
                    TipoAjuste = "0"
                }
            };
        }

        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return new()
            {
                new()
                {
                    Codigo = "1",
                    Operadora = "019",
                    Descricao = "Credito"
                },
                new()
                {
                    Codigo = "2",
                    Operadora = "019",
                    Descricao = "Debito"
                }
            };
        }

        /// <summary>
        /// Code "1" is scheduled, "2" is paid and "3" is cancelled.
        /// </summary>
        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            return new()
            {
                new()
                {
                    Codigo = "1",
                    Operadora = "019",
                    Descricao = "Agendado"
                },
                new()
                {
                    Codigo = "2",
                    Operadora = "019",
                    Descricao = "Pago"
                },
                new()
                {
                    Codigo = "3",
                    Operadora = "019",
                    Descricao = "Cancelado"
                }
            };
        }

        /// <summary>
        /// The key "019" matches the Operadora value on every row of the tables above.
        /// </summary>
        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>()
            {
                {"019", "Adyen"}
            };
        }
    }

    /// <summary>
    /// These constants mirror codes "1" and "2" of ObterStatusDoCredito; the cancelled code "3" has
    /// no constant here.
    /// </summary>
    public class TipoStatusCreditoAdyen
    {
        public const string StatusCreditoAgendado = "1";
        public const string StatusCreditoPago = "2";
    }
}
