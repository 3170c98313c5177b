/*
 * Maps one Banco do Brasil CNAB 240 segment N line for GPS to typed fields and back through
 * FileHelpers. FileHelpers reads and writes the fields strictly in declaration order at the widths
 * given, so each field's column range follows from the lengths above it, and the widths add up to
 * 240. When reading, the default FixedLengthRecord mode expects every line to be exactly that
 * long. Dates pass through the date converter with their stated patterns, and amounts pass through
 * TwoDecimalsConverter.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos do Banco do Brasil para GPS (tributo sem código de barras): receita,
    /// contribuinte, competência e valores.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoN1
    {
        /// <summary>
        /// Columns 1-3. The initializer only seeds new instances that are about to be written;
        /// reading a line overwrites it with the text found there.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        /// <summary>
        /// Columns 4-7, padded on the left with zeros, so batch 1 is written as 0001 and anything
        /// above 9999 needs more than the four columns.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaInstrucaoDeMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        /// <summary>
        /// Columns 88-95: day, month and four-digit year with no separators, parsed back with the
        /// same pattern.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        /// <summary>
        /// Columns 96-110: TwoDecimalsConverter produces the text, and the alignment then
        /// left-fills it with zeros to 15 characters.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTotalDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// Columns 135-140 in MMyyyy. Writing drops the day, and reading always yields the first
        /// day of the month, so comparisons against full dates must allow for that.
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "MMyyyy")] public DateTime MesEAnoDeCompetencia;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrevistoDoPagamentoDoInss;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeOutrasEntidades;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal AtualizacaoMonetaria;
        /// <summary>
        /// Columns 186-230, padded with spaces so that Ocorrencias starts at column 231.
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Columns 231-240, the last ten characters of the line; shorter text is right-padded with
        /// spaces.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
