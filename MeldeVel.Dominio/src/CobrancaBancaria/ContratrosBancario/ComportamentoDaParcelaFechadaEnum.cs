/*
 * Options for handling an instalment that is already closed, each with a fixed integer value.
 * NaoPermitirProsseguir is 0, so it is the default; members 1 and 4 name opposite outcomes for
 * customer credit.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum ComportamentoDaParcelaFechadaEnum
    {
        [Description("Não permitir prosseguir")]
        NaoPermitirProsseguir = 0,
        [Description("Gerar crédito para o cliente")]
        GerarCreditoParaOCliente = 1,
        [Description("Determinar no retorno")]
        DeterminarNoRetorno = 2,
        [Description("Gerar adiantamento para o cliente")]
        GerarAdiantamentoParaOCliente = 3,
        [Description("Não Gerar crédito para o cliente")]
        NaoGerarCreditoParaOCliente = 4,
    }
}
