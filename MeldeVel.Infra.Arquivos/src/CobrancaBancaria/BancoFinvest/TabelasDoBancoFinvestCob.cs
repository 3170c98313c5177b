/*
 * Banco Finvest lookup tables served through the layout: document species names, species
 * abbreviations and remittance actions, each keyed by a string code. Every call builds a new
 * dictionary, so callers may change the result freely.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest
{
    public partial class TabelasDoBancoFinvestCob : TabelasDoBanco
    {
        /// <summary>
        /// Maps two-digit species codes to full names; codes run from "01" to "33", plus "99" for
        /// others.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                { "01", "Cheque" },
                { "02", "Duplicata Mercantil" },
                { "03", "Duplicata Mercantil Indicação" },
                { "04", "Duplicata de Serviço" },
                { "05", "Duplicata de Serviço Indicação" },
                { "06", "Duplicata Rural" },
                { "07", "Letra de Câmbio" },
                { "08", "Nota de Crédito Comercial" },
                { "09", "Nota de Crédito Exportação" },
                { "10", "Nota de Crédito Industrial" },
                { "11", "Nota de Crédito Rural" },
                { "12", "Nota Promissória" },
                { "13", "Nota Promissória Rural" },
                { "14", "Triplicata Mercantil" },
                { "15", "Triplicata de Serviço" },
                { "16", "Nota de Seguro" },
                { "17", "Recibo" },
                { "18", "Bloqueto" },
                { "19", "Nota de Débito" },
                { "20", "Apólice de Seguro" },
                { "21", "Mensalidade Escolar" },
                { "22", "Parcela de Consórcio" },
                { "23", "Nota Fiscal" },
                { "24", "Documento de Dívida" },
                { "25", "Cédula de Produto Rural" },
                { "26", "Warrant" },
                { "27", "Dívida Ativa de Estado" },
                { "28", "Dívida Ativa de Município" },
                { "29", "Dívida Ativa da União" },
                { "30", "Encargos condominiais" },
                { "31", "Cartão de Crédito" },
                { "32", "Boleto proposta" },
                { "33", "Boleto de Depósito e Aporte" },
                { "99", "Outros" }
            };
        }

        /// <summary>
        /// Abbreviation table with 11 entries, covering only some codes and keyed on its own, so
        /// its keys do not give the same species as ObterEspeciesDeDocumentos: "01" is DM here but
        /// Cheque there.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                { "01", "DM" },
                { "02", "NP" },
                { "03", "NS" },
                { "04", "CS" },
                { "05", "RC" },
                { "10", "LC" },
                { "11", "ND" },
                { "12", "DS" },
                { "31", "CC" },
                { "32", "BDP" },
                { "99", "OUT" }
            };
        }

        /// <summary>
        /// Maps action codes to descriptions, and ObterAcoesRemessa on the layout returns this
        /// table. Code "01" is the entry action the remittance generator checks for.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Most descriptions are padded with trailing spaces to 40 characters; those for 12, 13
            // and 14 are shorter.
            return new Dictionary<string, string>
            {
                { "01", "Remessa                                 " },
                { "02", "Pedido de baixa                         " },
                { "03", "Pedido de Protesto Falimentar           " },
                { "04", "Concessão de abatimento                 " },
                { "05", "Cancelamento de abatimento concedido    " },
                { "06", "Alteração de vencimento                 " },
                { "07", "Alteração do controle do participante   " },
                { "08", "Alteração de seu número                 " },
                { "09", "Pedido de protesto                      " },
                { "12", "Ped.Exc.de Cadastro Pagador Débito" },
                { "13", "Inclusão de Cadastro Pagador" },
                { "14", "Alteração Cadastro Pagador" },
                { "18", "Sustar protesto e baixar Título         " },
                { "19", "Sustar protesto e manter em carteira    " },        
                { "21", "Alteração de valor com emissão de Boleto" },
                { "22", "Transferência Cessão crédito ID. Prod.10" },
                { "23", "Transferência entre Carteiras           " },
                { "24", "Dev. Transferência entre Carteiras      " },
                { "32", "Instrução de Negativação                " },    
                { "46", "Excluir Negativação com baixa           " },
                { "47", "Excluir negativação e manter pendente   " },
                { "68", "Acerto nos dados do rateio de crédito   " },
                { "69", "Cancelamento do rateio de crédito       " },

            };
        }
    }
}
