using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    /// <summary>
    /// Payment means of a slip and of an instalment (U_IV_MeioPagto); the codes are stored.
    /// </summary>
    public enum TiposDeMeioPagamento
    {
        [Description("Não Configurado")]
        NaoConfigurado = 0,
        [Description("Boleto")]
        Boleto = 1,
        [Description("Transferência")]
        Transferencia = 2,
        [Description("Boleto de Arrecadação")]
        BoletoDeArrecadacao = 3,
        [Description("Tributo sem Código de Barras")]
        TributoSemCodigoDeBarras = 4,
        [Description("Transferência entre Contas")]
        TransferenciaEntreContas = 5,
        [Description("Transferência para Cliente")]
        TransferenciaParaCliente = 6,
        [Description("Ordem de Pagamento à Disposição")]
        OrdemDePagamentoADisposicao = 7,
        [Description("Pix Transferência")]
        PixTransferencia = 8,
        [Description("Pix QR Code")]
        PixQrCode = 9,
        [Description("TED")]
        Ted = 10,
        [Description("VAN")]
        Van = 11,
        [Description("Cartão")]
        Cartao = 12,
        [Description("DDA")]
        Dda = 13,
        [Description("DARF")]
        DARF = 14,
        [Description("GPS")]
        GPS = 15,
        /// <summary>
        /// Any payment means: a request that narrows to none. No payment means is stored as this.
        /// </summary>
        [Description("Todos")]
        Todos = -1,
        [Description("Investimento")]
        Investimento = 16,
        [Description("Salário")]
        Salario = 17,
        [Description("Autorização de Pagamento")]
        AutorizacaoDePagamento = 18
    }
}
