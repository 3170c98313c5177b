/*
 * Models the segment N line for GPS payments as FileHelpers fixed-width fields that sum to 240
 * characters. Up to position 134 it has the same shape as Caixa240SegmentoN2Darf, and from
 * position 135 the tax-specific block differs, so the kind of tax decides which class a caller
 * must use. Amounts pass through TwoDecimalsConverter and the payment date and competência through
 * the library's date converter.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos da Caixa para GPS (tributo sem código de barras): receita,
    /// contribuinte, competência e valores.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240SegmentoN1Gps
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        /// <summary>
        /// Six characters, zero-padded on the left, so a four-digit revenue code is written with
        /// two leading zeros.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceita;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// Only month and year are in the file, six characters in MMyyyy form. When the line is
        /// read, the day of the resulting DateTime is the first of the month, and any day set
        /// before writing is dropped.
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "MMyyyy")] public DateTime Competencia;
        /// <summary>
        /// The three tax amounts share the 15-character width of ValorDoPagamento, and nothing here
        /// derives them or checks that they add up to it.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTributo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorOutraEntidade;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAtualizacaoMonetaria;
        /// <summary>
        /// The 45 blanks at positions 186 to 230 keep OcorrenciasDeRetorno at the last ten
        /// positions.
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;
    }
}
