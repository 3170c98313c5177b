namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// Kind of statement a layout or a transaction belongs to, also kept as the origin of a card
    /// movement. Nenhuma, Venda, Pagamento and VendaEPagamento come first, with the values the stored
    /// origin uses (1 sale, 2 payment); the names below that mean the same thing share its value.
    /// </summary>
    public enum TipoDeConciliacao
    {
        Nenhuma = 0,
        Venda = 1,
        Pagamento = 2,
        VendaEPagamento = 3,
        Manual = 4,
        Automatica = 5,
        AgendaRecebiveis = 6,
        Ajuste = 7,
        Antecipacao = 8,
        API = 9,
        Cancelamento = 10,
        CancelamentoDeVenda = 11,
        Captura = 12,
        Cartao = 13,
        CicloCompleto = 14,
        COM_CIELO_AJUSTES_RECEBIVEIS = 15,
        ComGeracaoDeComissao = 16,
        COMPROVANTE_DE_CARTAO = 17,
        Conciliacao = 18,
        ConciliacaoDeCartoesDeCredito = 19,
        Credito = 20,
        CriarTxt = 21,
        Debito = 22,
        DETALHE = 23,
        Financeira = Pagamento,
        Financeiro = 25,
        Gerenciador = 26,
        IDCRed = 27,
        LiquidacaoFinanceira = 28,
        Operacional = Venda,
        PagamentoPyxis = 30,
        PagamentosDeVendas = 31,
        PorVenda = 32,
        Recebimento = 33,
        Recebiveis = 34,
        Recebivel = 35,
        ReceitasDespesasCartao = 36,
        SomenteBaixa = 37,
        Transacional = 38,
        TransferenciaBancaria = 39,
        TresTrilhas = 40,
        VENDA = Venda,
        Vendas = Venda,
        ManualViaArquivo = Venda,
        AutomaticaViaArquivo = Pagamento,
        ConciliacaoManual = Manual,
        ConciliacaoAutomatica = Automatica
    }
}
