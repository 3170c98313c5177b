/*
 * Lists the status of a whole import batch: NaoDefinido 0 as the default, then EmAberto 1,
 * Processado 2 and Erro 3.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public enum StatusBoletoImportacaoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Em Aberto")]
        EmAberto = 1,

        [Description("Processado")]
        Processado = 2,

        [Description("Erro")]
        Erro = 3
    }
}
