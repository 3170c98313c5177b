/*
 * Maps a segment N line for GPS onto 240 fixed columns in field order. Dates and the competence
 * month are preformatted strings, amounts go through TwoDecimalsConverter, and int fields are
 * padded with zeros. The property at the end renames Sequencia for callers and is not part of the
 * layout.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos do Banco Industrial para GPS (tributo sem código de barras): receita,
    /// contribuinte, competência e valores.
    /// </summary>
    [FixedLengthRecord]
    public class Industrial240SegmentoN1Gps
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        /// <summary>
        /// A one-column int, so only values 0 to 9 fit at column 15.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        /// <summary>
        /// Spelled NumeroaDocAtribuidoPeloBanco here, while the BTG segment N uses
        /// NumeroDoDocumentoBanco. Code that copies between these classes must use each exact name.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        /// <summary>
        /// A preformatted eight-character string, unlike the DateTime in the BTG segment N. An
        /// empty value is written as zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceita;
        /// <summary>
        /// A two-digit int, zero-padded, so type 1 is written as 01 at columns 117 to 118.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int Tributo;
        /// <summary>
        /// Six characters holding month and year together, right-aligned with zeros, so a
        /// five-character value gets one leading zero.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string MesEAnoDeCompetencia;
        /// <summary>
        /// This and the next two amounts are 15 columns each, covering columns 141 to 185, and all
        /// go through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTributo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorOutraEntidade;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAtualizacaoMonetaria;
        /// <summary>
        /// 45 spaces at columns 186 to 230, so the record still ends with the ten return-occurrence
        /// columns at 231 to 240.
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;

        /// <summary>
        /// Same position as Sequencia, under the name other callers use.
        /// </summary>
        public int NumeroSequencialDoRegistro { get => Sequencia; set => Sequencia = value; }
    }
}
