/*
 * Supplies the fixed lookup tables that card reconciliation uses for this acquirer: card brands,
 * card products and capture types. Each entry pairs a string code with the operator code "026" and
 * a readable description. The class overrides three methods of TabelasOperadoraCartao, so a caller
 * holding the base type gets these tables without knowing which operator it is dealing with. Each
 * method builds and returns a new list on every call, and the methods share no state, so no call
 * order is needed. A caller may also change a returned list without affecting later calls or the
 * other tables.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv
{
    public partial class TabelasFiserv : TabelasOperadoraCartao
    {       

        /// <summary>
        /// Returns the brand table with seven entries, in code order: "0" for not applicable, then
        /// "001" through "006". The not-applicable code is a single digit rather than three, so a
        /// value read as "000" or "00" is not equal to it as a string. Nothing here sorts, checks
        /// or removes duplicates, so the order and uniqueness of the codes depend entirely on how
        /// the entries are written below.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            // Operadora is set to "026" on every entry rather than once for the list. An item
            // taken out of the list on its own therefore still carries its operator code. Any new
            // entry must repeat that value to match the others.
            return new List<BandeiraCartao>
            {
                new BandeiraCartao
                {
                    // Codigo and Operadora are strings, not numbers, so leading zeros are kept.
                    // For example, "001" and "1" are different values, and so are "0" and "000". A
                    // code read from a file has to keep the same padding to match an entry.
                    Codigo = "0", Operadora = "026", Descricao = "Não se aplica"
                },
                new BandeiraCartao
                {
                    Codigo = "001", Operadora = "026", Descricao = "Visa"
                },
                new BandeiraCartao
                {
                    Codigo = "002", Operadora = "026", Descricao = "Mastercard"
                },
                new BandeiraCartao
                {
                    Codigo = "003", Operadora = "026", Descricao = "Cabal"
                },
                new BandeiraCartao
                {
                    Codigo = "004", Operadora = "026", Descricao = "Hipercard"
                },
                new BandeiraCartao
                {
                    Codigo = "005", Operadora = "026", Descricao = "ELO"
                },
                new BandeiraCartao
                {
                    Codigo = "006", Operadora = "026", Descricao = "AMEX"
                },
            };
        }

        /// <summary>
        /// Returns the product table with six entries. They have the same codes and descriptions as
        /// the brand table from "001" to "006", but there is no "0" not-applicable entry. A product
        /// lookup for "0" finds nothing here, while the same code does find an entry among brands.
        /// The two tables are written separately, so changing a brand's code or description does
        /// not change the matching product; both lists must be edited.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            // Items are ProdutoDoCartao instances, a different type from BandeiraCartao. The two
            // tables cannot be used in place of each other even where their codes and descriptions
            // are the same.
            return new List<ProdutoDoCartao>
            {
                new ProdutoDoCartao
                {
                    // Codes start at "001" and rise by one up to "006", with the same three-digit
                    // padding used in the brand table.
                    Codigo = "001", Operadora = "026", Descricao = "Visa"
                },
                new ProdutoDoCartao
                {
                    Codigo = "002", Operadora = "026", Descricao = "Mastercard"
                },
                new ProdutoDoCartao
                {
                    Codigo = "003", Operadora = "026", Descricao = "Cabal"
                },
                new ProdutoDoCartao
                {
                    Codigo = "004", Operadora = "026", Descricao = "Hipercard"
                },
                new ProdutoDoCartao
                {
                    Codigo = "005", Operadora = "026", Descricao = "ELO"
                },
                new ProdutoDoCartao
                {
                    Codigo = "006", Operadora = "026", Descricao = "AMEX"
                },
            };
        }

        /// <summary>
        /// Returns the capture type table with 63 entries, listed in rising code order from "300"
        /// to "616". The codes are not contiguous: there is no entry for "302", "304" or "310", and
        /// the list jumps from "454" to "506" and from "507" to "598". A code that falls into a gap
        /// has no matching entry. Any code outside the listed values, including an empty or null
        /// Codigo from input, likewise has no entry here.
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            // Codes are unique, but descriptions are not. Both "381" and "392" read "POS Move5000
            // POS", so a description cannot be turned back into a single code. Matching should use
            // Codigo, and a report grouped by Descricao would merge those two capture types.
            return new List<TipoCapturaCartao>
            {
                new TipoCapturaCartao
                {
                    // Each description ends with a short token such as POS, TEF, COM, PIN, ECC,
                    // MPS or LNK, and that token is part of the stored text. Anything that
                    // displays or compares Descricao sees it too. For example, "300" gives "POS
                    // ISO POS", not "POS ISO", and "306" gives "PINPAD USB PIN".
                    Codigo = "300", Operadora = "026", Descricao = "POS ISO POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "301", Operadora = "026", Descricao = "POS GPRS Mobile POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "303", Operadora = "026", Descricao = "POS Eth. + Desktop POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "305", Operadora = "026", Descricao = "POS GPRS Dt+Dial+Eth POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "306", Operadora = "026", Descricao = "PINPAD USB PIN"
                },
                new TipoCapturaCartao
                {
                    Codigo = "307", Operadora = "026", Descricao = "TEF Dial Up TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "308", Operadora = "026", Descricao = "E-Comm Gateway 1 COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "309", Operadora = "026", Descricao = "Batch File COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "312", Operadora = "026", Descricao = "POS-TEF Browser POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "330", Operadora = "026", Descricao = "TEF Dedicated TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "331", Operadora = "026", Descricao = "TEF IP TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "333", Operadora = "026", Descricao = "E Comm Gateway 2 COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "334", Operadora = "026", Descricao = "Ecommerce TEF COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "335", Operadora = "026", Descricao = "E Comm Gateway 4 COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "336", Operadora = "026", Descricao = "E Comm Gateway 5 COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "337", Operadora = "026", Descricao = "E Comm Sub-Acq COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "338", Operadora = "026", Descricao = "E Comm Own Solution COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "344", Operadora = "026", Descricao = "E Comm Payments Link ECC"
                },
                new TipoCapturaCartao
                {
                    Codigo = "352", Operadora = "026", Descricao = "Mobile POS MPS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "353", Operadora = "026", Descricao = "Clover Mobile Wi-Fi POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "354", Operadora = "026", Descricao = "Clover Mini Wi-Fi POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "355", Operadora = "026", Descricao = "eCommerce SE Conecta COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "356", Operadora = "026", Descricao = "E-Comm IPG COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "357", Operadora = "026", Descricao = "POGO POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "364", Operadora = "026", Descricao = "POS Virtual COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "365", Operadora = "026", Descricao = "POS Wifi GPRS POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "366", Operadora = "026", Descricao = "POS Wifi POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "367", Operadora = "026", Descricao = "POS Auto Credenc POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "369", Operadora = "026", Descricao = "POS Crefisinha POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "374", Operadora = "026", Descricao = "POSTEFProprio c/chip TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "375", Operadora = "026", Descricao = "POSTEFPropr sem Chip TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "376", Operadora = "026", Descricao = "Third POS TEF POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "377", Operadora = "026", Descricao = "POS Web POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "378", Operadora = "026", Descricao = "POS TEF Terceiros POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "379", Operadora = "026", Descricao = "WhiteLabel COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "380", Operadora = "026", Descricao = "POS MP5 POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "381", Operadora = "026", Descricao = "POS Move5000 POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "382", Operadora = "026", Descricao = "POS Link2500 2G POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "383", Operadora = "026", Descricao = "POS Link2500 3G POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "384", Operadora = "026", Descricao = "Rental POS 2G POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "385", Operadora = "026", Descricao = "Rental POS 3G POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "386", Operadora = "026", Descricao = "Future POS POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "389", Operadora = "026", Descricao = "Fair/Events_Move POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "390", Operadora = "026", Descricao = "Fair/Events_Link POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "391", Operadora = "026", Descricao = "POS no celular POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "392", Operadora = "026", Descricao = "POS Move5000 POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "394", Operadora = "026", Descricao = "POS MOBY6500 Rental POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "395", Operadora = "026", Descricao = "POS MOBY6500 Sale POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "396", Operadora = "026", Descricao = "POS Link2500 2G NCom POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "397", Operadora = "026", Descricao = "Move 5000 Mega Pop POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "398", Operadora = "026", Descricao = "Link 2500 2G Pop POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "399", Operadora = "026", Descricao = "Link de Pagamentos LNK"
                },
                new TipoCapturaCartao
                {
                    Codigo = "451", Operadora = "026", Descricao = "WhatsApp Pay COM"
                },
                new TipoCapturaCartao
                {
                    Codigo = "452", Operadora = "026", Descricao = "MP 15 - Gertec POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "453", Operadora = "026", Descricao = "MP 35 - Gertec POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "454", Operadora = "026", Descricao = "POS Link2500 4G POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "506", Operadora = "026", Descricao = "POS-TEF Whitelabel TEF"
                },
                new TipoCapturaCartao
                {
                    Codigo = "507", Operadora = "026", Descricao = "POS Movel Teclado Vi POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "598", Operadora = "026", Descricao = "POS Link2500 2G_PENT POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "599", Operadora = "026", Descricao = "POS Link2500 3G_PENT POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "614", Operadora = "026", Descricao = "Moby6500 entrega BAU POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "615", Operadora = "026", Descricao = "Moby6500 na hora POS"
                },
                new TipoCapturaCartao
                {
                    Codigo = "616", Operadora = "026", Descricao = "Commerce SE Con 616 POS"
                },
            };
        }
    }
}
