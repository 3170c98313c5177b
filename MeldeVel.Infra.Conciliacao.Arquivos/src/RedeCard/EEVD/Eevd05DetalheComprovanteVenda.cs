/*
 * Holds one sale-receipt detail line of an EEVD file; FileHelpers fills the fields left to right
 * from the comma-separated columns, parsing dates as ddMMyyyy and amounts with Convert2Decimal.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd05DetalheComprovanteVenda
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        public int NumeroRv;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCv;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDesconto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;
        /// <summary>
        /// The card number, receipt number and the other identifiers stay as text, so leading zeros
        /// are kept as written.
        /// </summary>
        public string NumeroDoCartao;
        public string TipoDeTransacao;
        public string NumeroCv;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCredito;
        public string StatusDaTransacao;
        public string HoraDaTransacao;
        public string NumeroDoTerminal;
        public string TipoDeCaptura;
        /// <summary>
        /// This is still a required integer column: dropping the field would shift ValorDaCompra
        /// and every later field one column left.
        /// </summary>
        public int Reservado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaCompra;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoSaque;
        public string Bandeira;
        public string CodigoAutorizacao;
        public string CodigoServico;
    }
}
