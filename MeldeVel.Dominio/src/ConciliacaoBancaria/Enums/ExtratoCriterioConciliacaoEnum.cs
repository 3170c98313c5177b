/*
 * Lists the statement reconciliation criteria, each labelled for display through Description.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoCriterioConciliacaoEnum
    {
        [Description("Nenhum")]
        Nenhum = 0,
        [Description("Data e Valor")]
        DataEValor = 1,
        /// <summary>
        /// Members after DataEValor take implicit values, so DataENumeroDocumento is 2 and
        /// ValorEDadosFiscais is 6; inserting a member here shifts every later number.
        /// </summary>
        [Description("Data e Nº Documento")]
        DataENumeroDocumento,
        [Description("Data, Valor e Identificador")]
        DataValorEIdentificador,
        [Description("Valor e Identificador")]
        ValorEIdentificador,
        [Description("Data, Valor e Dados Fiscais")]
        DataValorEDadosFiscais,
        [Description("Valor e Dados Fiscais")]
        ValorEDadosFiscais,
    }
}
