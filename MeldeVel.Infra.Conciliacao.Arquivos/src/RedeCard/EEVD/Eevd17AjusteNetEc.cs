/*
 * Holds one Net adjustment line of an EEVD file that carries Tid and NumeroDoPedido; FileHelpers
 * fills the fields in declaration order, parsing the two dates as ddMMyyyy.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd17AjusteNetEc
    {
        public string TipoDeRegistro;
        public string NumeroDoCartao;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataTransacaoCv;
        /// <summary>
        /// Read as an integer, unlike NumeroDoPvOriginal next to it, which stays as text.
        /// </summary>
        public int NumeroRvOriginal;
        public string NumeroDoPvOriginal;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataRvOriginal;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTransacao;
        public string NumeroNsu;
        public string NumeroDaAutorizacao;
        public string Tid;
        public string NumeroDoPedido;
    }
}
