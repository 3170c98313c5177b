/*
 * Maps a 240-character segment G line with no bank-specific defaults: CodigoDoBanco has no
 * initializer. The barcode span at positions 18 to 61 is split into six fields (3+1+1+4+10+25 =
 * 44), and the dates, the barcode value and QuantidadeMoeda stay text, so only the amounts, the
 * int codes and NumeroDiaProtesto are converted on read. Field order is declaration order, and the
 * widths sum to 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros
{
    /// <summary>
    /// Segmento G do retorno de DDA  em CNAB 240: o boleto apresentado à empresa, com o código
    /// de barras em partes, o cedente, o vencimento, os valores e as instruções de juros, desconto e protesto.
    /// Sequencia is not in the file: the reader numbers the records to pair each G with its H.
    /// </summary>
    [FixedLengthRecord]
    public class DdaDetalheLoteSegmentoG
    {
        /// <summary>
        /// No default here, so a record built in code writes this field zero-padded unless it is
        /// set.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "G";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeMovimento;
        /// <summary>
        /// First of the six barcode parts, positions 18 to 20; concatenating the six in declaration
        /// order rebuilds the 44 characters that DdaBradesco240SegmentoG keeps as CodigoDeBarras.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string NumeroBancoCamaraCompensadora;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoMoedaCodigoBarras;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Dac;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string FatorVencimento;
        /// <summary>
        /// Ten characters at positions 27 to 36 kept as text, with no decimal conversion, unlike
        /// ValorNominalTitulo.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Right, '0')] public string Valor;
        /// <summary>
        /// Last barcode part, positions 37 to 61, written left-aligned with space padding.
        /// </summary>
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string CampoLivre;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoCedente;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoCedente;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeCedente;
        /// <summary>
        /// Text, so an all-zero date passes untouched, while DdaBradesco240SegmentoG parses the
        /// same position into DateTime and fails on it.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorNominalTitulo;
        /// <summary>
        /// Text here, whereas the Bradesco segment G runs it through FiveDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeMoeda;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCobranca;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaCobranca;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaCobrancaDigito;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string PracaCobranca;
        /// <summary>
        /// Converted to int, so a non-digit carteira fails the line; DdaBradesco240SegmentoG keeps
        /// it as text.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CarteiraCobranca;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string EspecieTitulo;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string EmissaoTitulo;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoJurosMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal JurosDeMora;
        /// <summary>
        /// Nullable so a blank digit can read as null; a non-digit still fails.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int? Codigo1Desconto;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Data1Desconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Valor1Desconto;
        /// <summary>
        /// Text, while DdaBradesco240SegmentoG reads this position as int.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoProtesto;
        /// <summary>
        /// Two digits converted to int, so "00" reads as 0 and a non-digit fails the line.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int NumeroDiaProtesto;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataLimiteProtesto;
        /// <summary>
        /// FieldHidden keeps the engine from reading or writing this field, so it stays 0 until set
        /// in code.
        /// </summary>
        [FieldHidden] public int Sequencia;
    }
}
