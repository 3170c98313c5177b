/*
 * Holds one receipt detail line of an EEVD file that carries Tid and NumeroDoPedido; FileHelpers
 * maps the comma-separated columns in field order, with a ddMMyyyy date and one Convert2Decimal
 * amount.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd13DetalheComprovanteVendaEc
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        public int NumeroRv;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCv;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;
        public string NumeroDoCartao;
        public string NumeroCv;
        public string Tid;
        public string NumeroDoPedido;
    }
}
