/*
 * Maps one segment O line of the pagamento return, a bar code payment to a concessionária or
 * órgão, onto 240 fixed columns through FileHelpers in declaration order. Both dates use ddMMyyyy,
 * and an empty date field becomes 1900-01-01. Only ValorAPagar is converted to a decimal.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote3
{
    /// <summary>
    /// Segmento O do retorno do CNAB 240 de pagamentos do Banco ABC (246): concessionária ou tributo com código
    /// de barras.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        /// <summary>
        /// Columns 18-61 hold the bar code, at the same position and width as in segment J.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaConcessionariaOuOrgao;
        /// <summary>
        /// Columns 92-99, followed by DataDoPagamento in 100-107.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")][FieldNullValue(typeof(DateTime), "1900-01-01")] public DateTime DataDoVencimento;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")][FieldNullValue(typeof(DateTime), "1900-01-01")] public DateTime DataDoPagamento;
        /// <summary>
        /// Columns 108-122, read through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAPagar;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// Columns 163-230 hold 68 blanks, which pad the line before the ten occurrence columns.
        /// </summary>
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;
    }
}
