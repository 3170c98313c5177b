/*
 * Sources of the discount percentage, each with a fixed integer value. NaoDefinido is 0, so it is
 * the default. Members 1 to 5 read the percentage from a fixed value, the partner, the payment
 * terms, a header field or an instalment field, per their Description text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum ModalidadeDeDescontoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Percentual fixo para todos")]
        PercentualFixo = 1,

        [Description("Do percentual do desconto atribuído no parceiro")]
        PercentualNoParceiro = 2,

        [Description("Do percentual do desconto atribuído na condição de pagamento")]
        PercentualNaCondicaoDePagamento = 3,

        [Description("De um campo do tipo percentual no cabeçalho do documento")]
        PercentualCabecalhoDoDocumento = 4,

        [Description("De um campo do tipo percentual na parcela")]
        PercentualNaParcelaDoDocumento = 5,

        /// <summary>
        /// Unlike 1 to 5, this leaves the percentage to be chosen when the boleto is generated.
        /// </summary>
        [Description("Decidir o percentual do desconto na geração do boleto")]
        InformarPercentualNaGeracaoDoBoleto = 6,
    }
}
