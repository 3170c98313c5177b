using System.ComponentModel;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public enum ModalidadeDeBoletoEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Normal")]
        Normal = 1,

        [Description("Descontado")]
        Descontado = 2,

        [Description("Vinculado")]
        Vinculado = 3,

        [Description("Garantia")]
        Garantia = 4,

        [Description("Não Alterar")]
        NaoAlterar = 5,

        [Description("Debito Automatico")]
        DebitoAutomatico = 6,

        [Description("PIX")]
        Pix = 7,

        [Description("Link")]
        Link = 8,

        [Description("PIX Automático")]
        PixAutomatico = 9,

        [Description("Vendor")]
        Vendor = 10,

        [Description("Outros Recebíveis")]
        OutrosRecebiveis = 11,

        [Description("Link de Pagamento Pix")]
        LinkPagamentoPix = 12,

        [Description("Link de Pagamento Pix QR Code")]
        LinkPagamentoPixQrCode = 13
    }
    /// <summary>
    /// The numeric values may be persisted, so append new statuses at the end instead of
    /// renumbering.
    /// </summary>
    public enum StatusDeBoletoEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Gerado")]
        Gerado = 1,

        [Description("Remessa")]
        Remessa = 2,

        [Description("Confirmado")]
        Confirmado = 3,

        /// <summary>
        /// The member is named Baixado but its description reads Liquidado; the description is the
        /// text that gets displayed.
        /// </summary>
        [Description("Liquidado")]
        Baixado = 4,

        [Description("Cancelado")]
        Cancelado = 5,

        [Description("Rejeitado")]
        Rejeitado = 6,

        [Description("Descontado")]
        Descontado = 7,

        [Description("Liquidado Descontado")]
        BaixaDescontado = 8,

        [Description("Debito Descontado")]
        DebitoDescontado = 9,

        [Description("Não Alterar")]
        NaoAlterar = 10,

        [Description("Liquidado Em Cartório")]
        BaixaEmCartorio = 11,

        [Description("Aguardando Cancelamento")]
        AguardandoCancelamento = 12,

        [Description("Despesa com Cartório")]
        DespesaCartorio = 13,

        [Description("Liquidado no Cartão")]
        BaixaNoCartao = 14,

        [Description("Aguardando Alteração de Vencimento")]
        AguardandoAlteracaoVencimento = 15,

        [Description("Liquidação Agendada")]
        LiquidacaoAgendada = 16,

        /// <summary>
        /// The slip was registered by the bank's online API and waits for payment.
        /// </summary>
        [Description("Em Aberto")]
        Aberto = 17,

        /// <summary>
        /// The bank closed the slip because it was paid (a hybrid slip paid by Pix, say); the
        /// receivable is written off locally afterwards.
        /// </summary>
        [Description("Liquidado no Banco")]
        Liquidado = 18,

        /// <summary>
        /// The bank accepted a change of the due date sent through its online API.
        /// </summary>
        [Description("Vencimento Alterado")]
        AlteracaoDeVencimento = 19,

        [Description("Vencido")]
        Vencido = 20,

        [Description("Lançado em Cartório")]
        LancadoCartorio = 21,

        [Description("Não Remessa")]
        NaoRemessa = 22,

        [Description("Depositado")]
        Depositado = 23,

        [Description("Cedido")]
        Cedido = 24,
        [Description("Substituído")]
        Substituido = 25
    }
    public enum StatusRecorrenciaEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Criada")]
        Criada = 1,

        [Description("Aprovada")]
        Aprovada = 2,

        [Description("Rejeitada")]
        Rejeitada = 3,

        [Description("Cancelada")]
        Cancelada = 4
    }
    public enum DestinoMensagenEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Boleto")]
        Boleto = 1,

        [Description("Remessa")]
        Remessa = 2,

        [Description("Boleto e Remessa")]
        BoletoERemessa = 3
    }

    /// <summary>
    /// No explicit values are set, so the order of the members fixes their numbers from 0 upward,
    /// and reordering them changes the meaning.
    /// </summary>
    public enum FormaPagamentoIofVendorEnum
    {
        [Description("Debitado do Vendedor no ato")]
        DebitadoDoVendedorNoAto,

        [Description("Financiado ao Comprador")]
        FinanciadoAoComprador,

        [Description("Débito do Abatimento na Liquidação")]
        DebitoDoAbatimentoNaLiquidacao
    }
    
}

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
    /// <summary>
    /// Options for the write-off or return instruction on a slip; zero means none was given.
    /// </summary>
    public enum CodigoDeBaixaNoRetornoEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Baixar / Devolver")]
        BaixarDevolver = 1,

        [Description("Não Baixar / Não Devolver")]
        NaoBaixarNaoDevolver = 2,

        [Description("Cancelar Prazo para Baixa / Devolução")]
        CancelarPrazoParaBaixaDevolucao = 3,
    }

    public enum BoletoGeradoPorEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Banco")]
        Banco = 1,

        [Description("Empresa")]
        Empresa = 2
    }
    public enum BoletoIdentificadoPorEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,

        [Description("Número de Controle")]
        NumeroDeControle = 1,

        [Description("Nosso Número")]
        NossoNumero = 2
    }
}
