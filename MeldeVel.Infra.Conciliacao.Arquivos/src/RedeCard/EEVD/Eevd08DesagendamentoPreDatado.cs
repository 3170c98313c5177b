/*
 * Holds one desagendamento line for a pre-dated sale in an EEVD file; FileHelpers fills the fields
 * in declaration order, with ddMMyyyy dates and Convert2Decimal amounts.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd08DesagendamentoPreDatado
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        public int NumeroRv;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCv;
        public string NumeroCv;
        /// <summary>
        /// ValorBrutoCv, ValorCancelado and NovoValorDoCredito are three separate columns; nothing
        /// here checks that they agree.
        /// </summary>
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoCv;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorCancelado;
        public string MotivoCancelamento;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCredito;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal NovoValorDoCredito;
        public string TipoDeTransacao;
    }
}
