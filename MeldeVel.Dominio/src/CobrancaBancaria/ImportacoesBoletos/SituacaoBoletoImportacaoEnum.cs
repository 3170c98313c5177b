/*
 * Lists the situation of each imported line, as used by the line repository's filter. NaoDefinido,
 * value 0, is the default. The rest run in order: EmAberto 1, NaoValidado 2, Validado 3,
 * Processada 4 and ChargedBackAvulso 5.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public enum SituacaoBoletoImportacaoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Em Aberto")]
        EmAberto = 1,
        [Description("Não Validado")]
        NaoValidado = 2,
        [Description("Validado")]
        Validado = 3,
        [Description("Processada")]
        Processada = 4,
        [Description("Charged Back Avulso")]
        ChargedBackAvulso = 5,
    }
}
