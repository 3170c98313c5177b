/*
 * Holds one estorno line of an EEVD file, linking the original and estorno NSUs; FileHelpers fills
 * fields in declaration order, parsing the two dates as ddMMyyyy and ValorDoEstorno with
 * Convert2Decimal.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd30Estorno
    {
        public string TipoDeRegistro;
        public string NumeroDoPv;
        public string NumeroDoNsuOriginal;
        public string NumeroDoNsuEstorno;
        public string Tid;
        public string NumeroDoPedido;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDaVendaOriginal;
        /// <summary>
        /// Times stay as raw text next to their parsed dates; nothing combines them into one
        /// timestamp.
        /// </summary>
        public string HoraDaVendaOriginal;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoEstorno;
        public string HoraDoEstorno;
        public string NumeroDoCartao;
        public string NumeroDoTerminal;
        public string Bandeira;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoEstorno;
        public string TipoDeEstorno;
    }
}
