/*
 * Maps a 240-character segment H line through FileHelpers in declaration order; positions 1 to 17
 * hold the same control prefix as segment G. Codes and dates are text and amounts go through
 * TwoDecimalsConverter, so only the batch and record numbers are converted to int. Unlike
 * DdaDetalheLoteSegmentoH it has no hidden Sequencia field and keeps one 80-character Informacao
 * field.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240.Registros
{
    /// <summary>
    /// Segmento H do retorno de DDA do Bradesco em CNAB 240: complemento do segmento G com os demais
    /// descontos, a multa, o abatimento, as informações e o sacador avalista.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBradesco240SegmentoH
    {
        /// <summary>
        /// Defaults apply only to objects created in code; a read overwrites them.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "237";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "H";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeMovimento;
        /// <summary>
        /// Text, so a blank or non-digit code does not fail the read, unlike the int? used in
        /// DdaDetalheLoteSegmentoH.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Codigo2Desconto;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Data2Desconto;
        /// <summary>
        /// Amounts in this record each take 15 characters and go through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Valor2Desconto;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Codigo3Desconto;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Data3Desconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Valor3Desconto;
        /// <summary>
        /// Single character kept as text, written left-aligned with space padding.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoMulta;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAbatimento;
        /// <summary>
        /// Positions 105 to 184, the same span that DdaDetalheLoteSegmentoH splits into Instrucao1
        /// and Instrucao2, kept here as one string.
        /// </summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao;
        /// <summary>
        /// Text, so this position is never converted or checked on read.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoInscricaoSacadorAvalista;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoSacadorAvalista;
        /// <summary>
        /// Last 40 characters, positions 201 to 240.
        /// </summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeSacadorAvalista;
    }
}
