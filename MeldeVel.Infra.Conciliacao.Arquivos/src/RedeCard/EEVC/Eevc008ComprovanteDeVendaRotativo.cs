/*
 * Maps a fixed-width line of up to 204 characters onto strings, one ddMMyyyy date and four
 * amounts, read in declaration order; amounts go untrimmed through Convert2Decimal and strings are
 * trimmed.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 008 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc008ComprovanteDeVendaRotativo
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvRo;

        /// <summary>
        /// Characters 22 to 34: the net amount comes straight after the RV here, whereas
        /// Eevc012ComprovanteDeVendaParceladoSemJuros places it after the discount.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NrAutorizacao;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCvNsu;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCv;

        /// <summary>
        /// ValorDaVenda, ValorDoDesconto and ValorGorjeta sit back to back at 100, 113 and 126.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaVenda;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorGorjeta;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string StatusCvMotivoRejeicao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeCaptura;

        /// <summary>
        /// Characters 179 to 184, kept as text rather than parsed, so its format is not validated
        /// here.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string HoraDaTransacao;

        /// <summary>
        /// Optional and last at 185; a 184-character line leaves it at its default.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string NumeroDoTerminal;
    }
}
