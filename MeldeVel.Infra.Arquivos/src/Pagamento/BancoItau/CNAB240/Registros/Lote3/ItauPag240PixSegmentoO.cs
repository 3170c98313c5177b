/*
 * Defines the segment O line for utility and tax bills paid by barcode, 240 fixed positions read
 * and written by FileHelpers. Unlike the other records here, its two dates are DateTime values
 * that FileHelpers' date converter formats as ddMMyyyy, so callers pass dates rather than
 * preformatted strings. The currency quantity goes through FiveDecimalsConverter, while the amount
 * due and the amount paid go through TwoDecimalsConverter, each at 15 positions.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote3
{
    /// <summary>
    /// Segmento O do SISPAG CNAB 240 do Itaú: contas de concessionárias e tributos com código de barras.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// 48 positions (18–65), four more than the barcode in segment J.
        /// </summary>
        [FieldFixedLength(48)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Nome;
        /// <summary>
        /// ddMMyyyy gives day, month and four-digit year with no separators, always 8 characters
        /// for four-digit years, so it fills positions 96–103 without padding.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoVencimento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "REA";
        /// <summary>
        /// 15 positions at 107–121, through FiveDecimalsConverter rather than the two-decimal
        /// converter used for the amounts.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDeMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAPagar;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPago;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Nine zero-filled positions at 163–171, between two three-position blank fields.
        /// </summary>
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string NotaFiscal;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(21)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        /// <summary>
        /// Positions 216–230, just ahead of Ocorrencias at 231–240.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
