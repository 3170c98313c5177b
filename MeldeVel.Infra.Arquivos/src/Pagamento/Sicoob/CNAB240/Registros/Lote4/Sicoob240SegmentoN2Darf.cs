/*
 * Maps the DARF form of segment N in the Sicoob CNAB 240 payment lot to a 240-character
 * FileHelpers record: the same header part as the other N classes up to position 134, then
 * assessment period, reference number, amounts and due date. Fields follow declaration order, and
 * the widths sum to 240.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos do Sicoob para DARF normal (tributo sem código de barras):
    /// receita, contribuinte, período de apuração e valores.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoN2Darf
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceita;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        /// <summary>
        /// Positions 133–134, the same place as CodigoDeIdentificacaoDoTributo in the other N
        /// classes.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string Tributo;
        /// <summary>
        /// Unlike the GPS competence, this period keeps the full day, month and four-digit year
        /// (135–142).
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime PeriodoDeApuracao;
        /// <summary>
        /// Seventeen zero-padded positions (143–159), so a shorter reference gets leading zeros.
        /// </summary>
        [FieldFixedLength(17)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeReferencia;
        /// <summary>
        /// Principal, fine and interest fill 160–174, 175–189 and 190–204, followed by the due date
        /// at 205–212.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrincipal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeJuros;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataVencimento;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
