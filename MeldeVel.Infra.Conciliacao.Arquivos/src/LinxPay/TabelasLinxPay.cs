/*
 * Supplies the fixed lookup tables for card operator "013": brands, products, capture types,
 * adjustment reasons and adjustment types, the pairing between those two, transaction types,
 * credit statuses and the operator name. Each override builds a new list of new objects on every
 * call, so a caller can change what it gets back without affecting later calls. Every row carries
 * Operadora "013", the same key that ObterOperadoras maps to a display name. All codes are strings
 * and keep their leading zeros, so "001" and "1" are different keys.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay
{
    public class TabelasLinxPay : TabelasOperadoraCartao
    {
        /// <summary>
        /// Brand codes are three-digit strings, and every description is right-padded with spaces
        /// to eleven characters, so a comparison against Descricao has to trim it or match the
        /// padding. Brand codes "001", "002", "022" and "024" also occur in ObterProdutos with
        /// other meanings, so a code must be looked up in the matching table.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            return new List<BandeiraCartao>
            {
                new BandeiraCartao {Codigo = "001", Operadora = "013", Descricao = "Master     "},
                new BandeiraCartao {Codigo = "002", Operadora = "013", Descricao = "Visa       "},
                new BandeiraCartao {Codigo = "022", Operadora = "013", Descricao = "Elo        "},
                new BandeiraCartao {Codigo = "024", Operadora = "013", Descricao = "Amex       "},
                new BandeiraCartao {Codigo = "033", Operadora = "013", Descricao = "Hipercard  "},
                new BandeiraCartao {Codigo = "801", Operadora = "013", Descricao = "MercadoPago"},
                new BandeiraCartao {Codigo = "811", Operadora = "013", Descricao = "AmeDigital "},
                new BandeiraCartao {Codigo = "821", Operadora = "013", Descricao = "ContaLinx  "},
                new BandeiraCartao {Codigo = "831", Operadora = "013", Descricao = "PicPay     "},
                new BandeiraCartao {Codigo = "841", Operadora = "013", Descricao = "BanQI      "},
                new BandeiraCartao {Codigo = "851", Operadora = "013", Descricao = "Ifood      "},
                new BandeiraCartao {Codigo = "861", Operadora = "013", Descricao = "Ipiranga   "},
                new BandeiraCartao {Codigo = "871", Operadora = "013", Descricao = "Magalu     "},
                new BandeiraCartao {Codigo = "881", Operadora = "013", Descricao = "Merci      "},
                new BandeiraCartao {Codigo = "891", Operadora = "013", Descricao = "PagBank    "},
                new BandeiraCartao {Codigo = "901", Operadora = "013", Descricao = "Rappi      "},
                new BandeiraCartao {Codigo = "911", Operadora = "013", Descricao = "SafraPay   "}
            };
        }

        /// <summary>
        /// Product descriptions are padded to eighteen characters, except the one for "099", which
        /// has no padding. Its codes are not brand codes: for example, product "001" and brand
        /// "001" name different things.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            return new List<ProdutoDoCartao>
            {
                new ProdutoDoCartao {Codigo = "001", Operadora = "013", Descricao = "Visa Crédito      "},
                new ProdutoDoCartao {Codigo = "002", Operadora = "013", Descricao = "Visa Debito       "},
                new ProdutoDoCartao {Codigo = "003", Operadora = "013", Descricao = "Master Credito    "},
                new ProdutoDoCartao {Codigo = "004", Operadora = "013", Descricao = "Master Débito     "},
                new ProdutoDoCartao {Codigo = "022", Operadora = "013", Descricao = "Elo Crédito       "},
                new ProdutoDoCartao {Codigo = "023", Operadora = "013", Descricao = "Elo Débito        "},
                new ProdutoDoCartao {Codigo = "024", Operadora = "013", Descricao = "Amex Crédito      "},
                new ProdutoDoCartao {Codigo = "028", Operadora = "013", Descricao = "Hipercard Crédito "},
                new ProdutoDoCartao {Codigo = "099", Operadora = "013", Descricao = "QRCode"}
            };
        }

        /// <summary>
        /// Capture codes are single digits from "1" to "9", with no row for "7". A file value of
        /// "7", or a zero-padded "01", matches none of these rows.
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return new List<TipoCapturaCartao>
            {
                new TipoCapturaCartao {Codigo = "1", Operadora = "013", Descricao = "Manual"},
                new TipoCapturaCartao {Codigo = "2", Operadora = "013", Descricao = "POS"},
                new TipoCapturaCartao {Codigo = "3", Operadora = "013", Descricao = "Pdv"},
                new TipoCapturaCartao {Codigo = "4", Operadora = "013", Descricao = "Trn Off"},
                new TipoCapturaCartao {Codigo = "5", Operadora = "013", Descricao = "Internet"},
                new TipoCapturaCartao {Codigo = "6", Operadora = "013", Descricao = "URA"},
                new TipoCapturaCartao {Codigo = "8", Operadora = "013", Descricao = "Indefinido"},
                new TipoCapturaCartao {Codigo = "9", Operadora = "013", Descricao = "Outros"}
            };
        }

        /// <summary>
        /// Reason codes "1" and "2" are the same codes used by ObterTipoDeAjuste, and the pairs in
        /// ObterRelacaoDeMotivoDeAjusteETipoDeAjuste refer to both tables.
        /// </summary>
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            return new List<MotivoAjusteCartao>
            {
                new MotivoAjusteCartao {Codigo = "1", Operadora = "013", Descricao = "Crédito"},
                new MotivoAjusteCartao {Codigo = "2", Operadora = "013", Descricao = "Débito"}
            };
        }

        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return new List<TipoAjusteCartao>
            {
                new TipoAjusteCartao {Codigo = "1", Operadora = "013", Descricao = "Crédito"},
                new TipoAjusteCartao {Codigo = "2", Operadora = "013", Descricao = "Débito"}
            };
        }

        /// <summary>
        /// Pairs reason "1" with type "1" and reason "2" with type "2". Adding a code to either
        /// adjustment table needs a matching pair here, or that reason has no type.
        /// </summary>
        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return new List<TipoMotivoAjusteCartao>
            {
                new TipoMotivoAjusteCartao {MotivoAjuste = "1", Operadora = "013", TipoAjuste = "1"},
                new TipoMotivoAjusteCartao {MotivoAjuste = "2", Operadora = "013", TipoAjuste = "2"}
            };
        }

        /// <summary>
        /// Transaction type codes are two-digit strings from "00" to "04", so a single-digit "0"
        /// does not match "00".
        /// </summary>
        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return new List<TipoTransacaoCartao>
            {
                new TipoTransacaoCartao {Codigo = "00", Operadora = "013", Descricao = "Normal"},
                new TipoTransacaoCartao {Codigo = "01", Operadora = "013", Descricao = "DCC (Conversor de Moedas)"},
                new TipoTransacaoCartao {Codigo = "02", Operadora = "013", Descricao = "Plus Price"},
                new TipoTransacaoCartao {Codigo = "03", Operadora = "013", Descricao = "Taxa+tarifa"},
                new TipoTransacaoCartao {Codigo = "04", Operadora = "013", Descricao = "Ecommerce"}
            };
        }

        /// <summary>
        /// Status codes are single digits from "0" to "2", unlike the two-digit transaction type
        /// codes.
        /// </summary>
        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            return new List<StatusDoCreditoCartao>
            {
                new StatusDoCreditoCartao {Codigo = "0", Operadora = "013", Descricao = "Previsão"},
                new StatusDoCreditoCartao {Codigo = "1", Operadora = "013", Descricao = "Liquidação"},
                new StatusDoCreditoCartao {Codigo = "2", Operadora = "013", Descricao = "Liquidação antecipada"}
            };
        }

        /// <summary>
        /// Holds the only operator this class covers. Its key "013" is the Operadora value on every
        /// row of the other tables.
        /// </summary>
        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string> {{"013", "Linx Pay"}};
        }
    }
}
