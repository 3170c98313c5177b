/*
 * Maps segment O of the Sicoob CNAB 240 payment lot to a 240-character FileHelpers record for
 * paying a barcoded utility or tax bill. Fields follow declaration order, and the widths sum to
 * 240. Positions 1–17 match the other detail segments.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote3
{
    /// <summary>
    /// Segmento O do CNAB 240 de pagamentos do Sicoob: contas de concessionárias e tributos com código
    /// de barras.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaInstrucaoParaMovimento;
        /// <summary>
        /// Positions 18–61, the same place as the barcode of segment J.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaConcessionaria;
        /// <summary>
        /// Due date at 92–99 and payment date at 100–107, both in ddMMyyyy.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDeVencimento;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoNaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        /// <summary>
        /// Sixty-eight blanks (163–230) keep Ocorrencias at positions 231–240, as in the other
        /// segments.
        /// </summary>
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
