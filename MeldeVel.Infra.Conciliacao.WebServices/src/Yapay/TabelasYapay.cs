/*
 * Supplies the fixed lookup tables for one card operator, keyed by the operator code "023" that
 * ObterOperadoras maps to the name "Yapay". Each override builds and returns a new list on every
 * call, so callers may sort or edit a result without affecting later calls, and the methods share
 * no state. Brands, products and capture types reuse the same numeric codes, so a code such as
 * "16" resolves to the same description ("Elo") in all three tables.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay
{
   public class TabelasYapay : TabelasOperadoraCartao
    {
        /// <summary>
        /// Brand table pairing each internal Codigo with a short lowercase CodigoExterno, for
        /// example code "4" with "mc". Descriptions keep the trailing spaces they are written with,
        /// so any exact comparison against them must trim first.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            return new List<BandeiraCartao>()
            {
                 new BandeiraCartao(){  Codigo = "3",Operadora = "023", Descricao="Visa      ", CodigoExterno="visa"},
                 new BandeiraCartao(){  Codigo = "4",Operadora = "023", Descricao="Master card    ", CodigoExterno="mc"},
                 new BandeiraCartao(){  Codigo = "5",Operadora = "023", Descricao="American Express      ", CodigoExterno="amex"},
                 new BandeiraCartao(){  Codigo = "16",Operadora = "023", Descricao="Elo    ", CodigoExterno="elo"},
                 new BandeiraCartao(){  Codigo = "20",Operadora = "023", Descricao="Hiper card    ", CodigoExterno="hipercard"},
                 new BandeiraCartao(){  Codigo = "25",Operadora = "023", Descricao="Hiper (Itaú)    ", CodigoExterno="hiper"}
            };
        }

        /// <summary>
        /// Product table holding the same six entries, codes and external names as ObterBandeiras,
        /// so a product and its brand resolve through identical codes.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            return new List<ProdutoDoCartao>()
            {
                 new ProdutoDoCartao(){  Codigo = "3",Operadora = "023", Descricao="Visa      ", CodigoExterno="visa"},
                 new ProdutoDoCartao(){  Codigo = "4",Operadora = "023", Descricao="Master card    ", CodigoExterno="mc"},
                 new ProdutoDoCartao(){  Codigo = "5",Operadora = "023", Descricao="American Express      ", CodigoExterno="amex"},
                 new ProdutoDoCartao(){  Codigo = "16",Operadora = "023", Descricao="Elo    ", CodigoExterno="elo"},
                 new ProdutoDoCartao(){  Codigo = "20",Operadora = "023", Descricao="Hiper card    ", CodigoExterno="hipercard"},
                 new ProdutoDoCartao(){  Codigo = "25",Operadora = "023", Descricao="Hiper (Itaú)    ", CodigoExterno="hiper"}
            };
        }

        /// <summary>
        /// Capture types extend the brand codes with non-card entries (codes "6", "7", "8", "23"
        /// and "27") and carry no CodigoExterno, so lookups here can only go by Codigo. The list is
        /// not in code order, since "23" comes after "25".
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return new List<TipoCapturaCartao>()
            {
              new TipoCapturaCartao(){  Codigo = "3",Operadora = "023", Descricao="Visa      "},
              new TipoCapturaCartao(){  Codigo = "4",Operadora = "023", Descricao="Master card    "},
              new TipoCapturaCartao(){  Codigo = "5",Operadora = "023", Descricao="American Express      "},
              new TipoCapturaCartao(){  Codigo = "6", Operadora = "023", Descricao="Boleto Bancário          "},
              new TipoCapturaCartao(){  Codigo = "7",Operadora = "023", Descricao="Itaú Shopline          "},
              new TipoCapturaCartao(){  Codigo = "8",Operadora = "023", Descricao="Pagamento com Saldo          "},
              new TipoCapturaCartao(){  Codigo = "16",Operadora = "023", Descricao="Elo    "},
              new TipoCapturaCartao(){  Codigo = "20",Operadora = "023", Descricao="Hiper card    "},
              new TipoCapturaCartao(){  Codigo = "25",Operadora = "023", Descricao="Hiper (Itaú)    "},
              new TipoCapturaCartao(){  Codigo = "23",Operadora = "023", Descricao="Transf. Online BeldeLor          "},
              new TipoCapturaCartao(){  Codigo = "27",Operadora = "023", Descricao="Pix"},
            };
        }

        /// <summary>
        /// Single catch-all adjustment reason with code "0". Its description "Outros " ends in a
        /// space, while the matching type description in ObterTipoDeAjuste does not.
        /// </summary>
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            return new List<MotivoAjusteCartao>()
            {
                new MotivoAjusteCartao(){  Codigo = "0",Operadora = "023", Descricao="Outros " }
            };
        }

        /// <summary>
        /// Single adjustment type with code "0", which ObterRelacaoDeMotivoDeAjusteETipoDeAjuste
        /// pairs with reason "0".
        /// </summary>
        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return new List<TipoAjusteCartao>()
            {
                new TipoAjusteCartao(){  Codigo = "0",Operadora = "023",  Descricao="Outros" }
            };
        }

        /// <summary>
        /// Relation table linking reason code "0" to type code "0" for operator "023". With one
        /// reason and one type, this is the only pairing these tables offer.
        /// </summary>
        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return new List<TipoMotivoAjusteCartao>()
            {
                new TipoMotivoAjusteCartao(){  Operadora = "023",   MotivoAjuste = "0", TipoAjuste ="0"  }
            };
        }

        /// <summary>
        /// Transaction types: code "1" is credit and code "2" is debit.
        /// </summary>
        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return new List<TipoTransacaoCartao>()
            {
               new TipoTransacaoCartao(){  Codigo = "1",Operadora = "023", Descricao="Credito"},
                new TipoTransacaoCartao(){  Codigo = "2",Operadora = "023",  Descricao="Debito"}
            };
        }

        /// <summary>
        /// Credit status codes are sparse (4, 6, 7, 24, 87, 89), so they must be looked up by
        /// Codigo and never used as list positions.
        /// </summary>
        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            return new List<StatusDoCreditoCartao>()
            {
                new StatusDoCreditoCartao() {  Codigo = "4", Operadora = "023",  Descricao="Aguardando Pagamento"},
                new StatusDoCreditoCartao() {  Codigo = "6", Operadora = "023",  Descricao="Aprovada"},
                new StatusDoCreditoCartao() {  Codigo = "7", Operadora = "023",  Descricao="Cancelada"},
                new StatusDoCreditoCartao() {  Codigo = "24", Operadora = "023", Descricao="Em Contestação"},
                new StatusDoCreditoCartao() {  Codigo = "87", Operadora = "023",  Descricao="Em Monitoramento"},
                new StatusDoCreditoCartao() {  Codigo = "89", Operadora = "023",  Descricao="Reprovada"}
            };
        }

        /// <summary>
        /// Maps the operator code carried by every table above to its display name. It is the only
        /// key, so all these tables belong to a single operator.
        /// </summary>
        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>
            {
                {"023", "Yapay"}
            };
        }


    }
}
