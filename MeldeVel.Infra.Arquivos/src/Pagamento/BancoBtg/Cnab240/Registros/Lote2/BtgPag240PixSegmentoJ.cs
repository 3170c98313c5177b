/*
 * Maps a segment J detail line (type 3) onto FileHelpers fixed-length fields in declaration order,
 * with widths that add up to 240 columns. Two dates use the built-in ddMMyyyy converter, and the
 * money fields go through the custom decimal converters. Each record therefore carries its own
 * formatting and needs no separate writer logic.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote2
{
    /// <summary>
    /// Segmento J do CNAB 240 de pagamentos do BTG: liquidação de títulos (boletos) pelo código de
    /// barras, com vencimento, valores e data do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class BtgPag240PixSegmentoJ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "208";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string InstrucaoParaMovimento;
        /// <summary>
        /// 44 columns, left-aligned and space-filled. A shorter value is padded on the right with
        /// spaces rather than with zeros, so the caller must supply every character itself.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        /// <summary>
        /// Written as eight characters, day first. DataDeVencimento (columns 92 to 99) and
        /// DataDoPagamento (columns 145 to 152) are separate columns, and each is always written.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDeVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTitulo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDescontoMaisAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoAcrescimo;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        /// <summary>
        /// Comes after ValorDoPagamento here, whereas in segment A the currency quantity comes
        /// before the payment value. Keep this order when copying fields between the two records.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// A fixed two-digit default, right-aligned with zeros. The leading zero is already part of
        /// the literal, so no padding is added.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaMoeda = "09";
        /// <summary>
        /// Six spaces at columns 225 to 230 when left unset, so the ten-column Ocorrencias field
        /// stays at 231 to 240.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
