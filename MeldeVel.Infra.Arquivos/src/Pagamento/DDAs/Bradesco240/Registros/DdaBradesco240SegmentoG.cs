/*
 * Maps a 240-character segment G line through FileHelpers in declaration order. The 44-character
 * barcode at positions 18 to 61 is one string, where DdaDetalheLoteSegmentoG splits the same span
 * into six parts. DataVencimento and EmissaoTitulo are parsed to DateTime with the ddMMyyyy
 * pattern, while the discount and protest dates stay text. Amounts go through TwoDecimalsConverter
 * and QuantidadeMoeda through FiveDecimalsConverter.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240.Registros
{
    /// <summary>
    /// Segmento G do retorno de DDA do Bradesco em CNAB 240: o boleto apresentado à empresa, com o código
    /// de barras inteiro, o cedente, o vencimento, os valores e as instruções de juros, desconto e protesto.
    /// The reader pairs each G with the H numbered right after it in the same batch.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBradesco240SegmentoG
    {
        /// <summary>
        /// Initializers serve only objects built in code; reading replaces them with the line's
        /// characters.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "237";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "G";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeMovimento;
        /// <summary>
        /// Kept as text so all 44 digits, including leading zeros, survive; the widths before it
        /// sum to 17, placing it at positions 18 to 61.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeBarras;
        /// <summary>
        /// One digit converted to int; a non-digit fails the line.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoCedente;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoCedente;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeCedente;
        /// <summary>
        /// Parsed as day, month and four-digit year; DateTime is not nullable here, and an all-zero
        /// or blank value is not a valid date, so such a line fails to convert.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorNominalTitulo;
        /// <summary>
        /// Uses FiveDecimalsConverter, not the two-decimal converter of the amount fields around
        /// it.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeMoeda;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCobranca;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaCobranca;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaCobrancaDigito;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string PracaCobranca;
        /// <summary>
        /// Text here, while DdaDetalheLoteSegmentoG reads the same position as an int.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CarteiraCobranca;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string EspecieTitulo;
        /// <summary>
        /// Same ddMMyyyy parsing as DataVencimento, so a zero-filled issue date also fails the
        /// record.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime EmissaoTitulo;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoJurosMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal JurosDeMora;
        /// <summary>
        /// One character kept as text, so a blank discount code never fails the read.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Codigo1Desconto;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Data1Desconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Valor1Desconto;
        /// <summary>
        /// Converted to int, so a letter or other non-digit here fails the line, unlike the text
        /// CodigoProtesto of DdaDetalheLoteSegmentoG.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoProtesto;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int NumeroDiaProtesto;
        /// <summary>
        /// Text, unlike the two DateTime fields, so an all-zero limit date is accepted as-is; it
        /// fills positions 233 to 240.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataLimiteProtesto;
    }
}
