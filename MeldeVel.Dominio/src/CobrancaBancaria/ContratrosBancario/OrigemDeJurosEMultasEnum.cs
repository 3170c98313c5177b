/*
 * Sources for interest and fine percentages, each with a fixed integer value; NaoDefinido is 0 and
 * so the default.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum OrigemDeJurosEMultasEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Do percentual da multa/mora definidos no contrato")]
        Contrato = 1,

        /// <summary>
        /// Mixed source: per its Description, interest comes from the partner while the fine comes
        /// from the contract.
        /// </summary>
        [Description("Do percentual do juros do parceiro e do percentual da multa do contrato")]
        ParceiroDeNegocio = 2,

        [Description("Do percentual da multa/mora atribuídos na condição de pagamento")]
        CondicaoDePagamento = 3,

        [Description("De um campo de multa/mora do tipo percentual no cabeçalho do documento")]
        CabecalhoDoDocumento = 4,

        [Description("De um campo de multa/mora do tipo percentual na parcela")]
        ParcelaDoDocumento = 5,

        /// <summary>
        /// Like the matching discount option, this defers the percentage to boleto generation.
        /// </summary>
        [Description("Decidir o percentual do juros/multa na geração do boleto")]
        DecidirNaCriacaoDoBoleto = 6,
    }
}
