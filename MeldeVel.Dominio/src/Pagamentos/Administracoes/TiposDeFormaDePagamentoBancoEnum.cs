/*
 * Bank payment forms with a Description label for display. The codes are not contiguous, and their
 * numbers are meaningful outside the code, so existing members must never be renumbered.
 * NaoConfigurada is 0, the default value of an unset field, and the Pix QR code validator rejects
 * it. BoletoBancarioNaoIdentificado is the only negative value and sits outside the numbered
 * range. Some forms come in pairs that are told apart only by whether the payee's bank is the
 * contract's own bank, as with Pix transfer and Pix QR code.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    /// <summary>
    /// Bank payment form of a slip (table TipoDeFormaDePagamentoBanco), after the FEBRABAN CNAB 240
    /// "forma de lançamento" codes. A tax slip's TipoImposto holds one of these codes.
    /// </summary>
    public enum TiposDeFormaDePagamentoBancoEnum
    {
        /// <summary>
        /// This is the value that a new or unset field holds.
        /// </summary>
        [Description("Não Configurada")]
        NaoConfigurada = 0,
        [Description("Crédito em Conta Corrente/Salário")]
        CreditoEmContaCorrenteSalario = 1,
        [Description("DOC/TED")]
        DocTed = 3,
        [Description("Crédito em Conta Poupança")]
        CreditoEmContaPoupança = 5,
        [Description("OP à Disposição")]
        OrdemDePagamentoADisposicao = 10,
        [Description("Pagamento de Contas e Tributos com Código de Barras")]
        OutrosTributosComCodigoDeBarras = 11,
        [Description("Pagamento de Concessionárias")]
        PagamentoConcessionaria = 13,
        [Description("Tributo - DARF Normal")]
        TributoDarfNormal = 16,
        [Description("Tributo - GPS")]
        TributoGps = 17,
        [Description("Tributo - DARF Simples")]
        TributoDarfSimples = 18,
        [Description("Tributo - IPTU/Prefeituras")]
        TributoIptUPrefeituras = 19,
        [Description("Tributo - DARJ")]
        TributoDarj = 21,
        [Description("Tributo - GARE-SP ICMS")]
        TributoDareSpIcms = 22,
        [Description("Tributo - GARE-SP DR")]
        TributoDareSpDr = 23,
        [Description("Tributo - GARE-SP ITCMD")]
        TributoDareSpItCmd = 24,
        [Description("Tributo - IPVA")]
        TributoIpva = 25,
        [Description("Tributo - Licenciamento")]
        TributoLicenciamento = 26,
        [Description("Tributo - DPVAT")]
        TributoDpvat = 27,
        [Description("Multa de Trânsito")]
        MultaDeTransito = 28,
        [Description("Tributo - GNRE")]
        TributoGnre = 29,
        [Description("Liquidação de Títulos do Próprio Banco")]
        LiquidacaoTitulosDoProprioBanco = 30,
        [Description("Pagamento de Títulos de Outros Bancos")]
        PagamentoDeTitulosDeOutrosBancos = 31,
        [Description("Tributo - FGTS/GFIP")]
        TributoFgtsGfip = 35,
        [Description("TED Outra Titularidade")]
        TedOutraTitularidade = 41,
        [Description("TED Mesma Titularidade")]
        TedMesmaTitularidade = 43,
        [Description("TED para Transferência de Conta Investimento")]
        TedParaTransferenciaDeContaInvestimento = 44,
        /// <summary>
        /// Each Pix form has one member for the contract's own bank and one for another bank.
        /// Choosing between them depends on comparing the banks.
        /// </summary>
        [Description("Pix Transferência - Próprio Banco")]
        PixTransferenciaProprioBanco = 45,
        [Description("Pix Transferência - Outro Banco")]
        PixTransferenciaOutroBanco = 46,
        [Description("Pix QR Code - Próprio Banco")]
        PixQrCodeProprioBanco = 47,
        [Description("Pix QR Code - Outro Banco")]
        PixQrCodeOutroBanco = 48,
        [Description("Depósito Judicial em Conta Corrente")]
        DepositoJudicialEmContaCorrente = 71,
        [Description("Depósito Judicial em Poupança")]
        DepositoJudicialEmPoupanca = 72,
        [Description("Tributo - GRU")]
        TributoGru = 73,
        // A bank slip whose issuing bank differs from the contract's bank; no CNAB code.
        [Description("Boleto Bancário Não Identificado")]
        BoletoBancarioNaoIdentificado = -1
    }
}
