/*
 * Holds one Net adjustment line of an EEVD file, the widest record here; FileHelpers fills its
 * fields from the comma-separated columns in declaration order, so each field's position, not its
 * name, picks its column. Only DataDoAjuste is parsed as a date, and the other dates stay as raw
 * text.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd11AjusteNet
    {
        public string TipoDeRegistro;
        public string NumeroDoPvAjustado;
        public string NumerpDoRvAjustado;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoAjuste;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoAjuste;
        public string NaturezaDebito;
        public string MotivoDoAjuste;
        public string DescricaoDoAjuste;
        public string NumeroDoCartao;
        /// <summary>
        /// This date is kept as text, so an empty or differently formatted value here does not stop
        /// the line from converting.
        /// </summary>
        public string DataDaTransacaoCv;
        public int NumeroRv;
        public string NumeroReferenciaCarta;
        public string DataCarta;
        public string MesReferencia;
        public string NumeroPvOriginal;
        public string DataRvOriginal;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTransacao;
        public string Net;
        public string DataDoCredito;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoRvOriginal;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorCancelamentoSolicitado;
        public string NumeroNsu;
        public string NumeroAutorizacao;
        public string TipoDeDebito;
        public string NumeroOrdemDebito;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTotalDebito;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorPendente;
        public string BandeiraRvOrigem;
        public string BandeiraRvAjustado;
        /// <summary>
        /// This is a separate column from MotivoDoAjuste above; removing either field would shift
        /// all the later columns.
        /// </summary>
        public string MotivoDoAjsute;
        public string NumeroParcelaRvOriginal;
    }
}
