/*
 * Describes a segment A payment line as a FileHelpers fixed-length record. Fields are written and
 * read in declaration order and padded to their declared widths, for 240 columns in total. Unlike
 * the BTG segment A, CodigoDoBanco has no default and the payment date is a preformatted string,
 * so the caller must fill both. A property over Sequencia exposes the sequence under a second name
 * without adding a column, because FileHelpers lays out fields, not hand-written properties.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Segmento A do CNAB 240 de pagamentos do Banco Industrial: crédito em conta, DOC, TED e Pix por dados
    /// bancários, com o favorecido, a data e o valor do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class Industrial240SegmentoA
    {
        /// <summary>
        /// Has no default value, so if left unset it is written as three zeros. Callers must set
        /// the bank code before writing.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// The line's sequence number, written as five zero-padded digits at columns 9 to 13, so 12
        /// becomes 00012. It is also reachable through NumeroSequencialDoRegistro.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string InstrucaoParaMovimento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Camara;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaFavorecidoDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string ContaFavorecidoDigito;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string ContaFavorecidoDigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        /// <summary>
        /// A string, not a DateTime. The caller must pass the eight characters already formatted,
        /// and an empty value becomes eight zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "BRL";
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// Another preformatted eight-character date string, at columns 155 to 162.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataRealDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorRealDoPagamento;
        /// <summary>
        /// Fourteen right-aligned, zero-filled characters at columns 178 to 191. This is where the
        /// BTG segment A keeps the free text of Informacao2.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricao;
        /// <summary>
        /// Fifteen columns through FiveDecimalsConverter, followed by eleven spaces in Brancos2.
        /// Together with NumeroInscricao, these fill the same 40 columns as Informacao2 in the BTG
        /// segment A, so the DOC and TED finality fields still start at column 218.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal TaxaAntecipacao;
        [FieldFixedLength(11)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoc;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeComplementar;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        /// <summary>
        /// Columns 231 to 240. The name differs from the BTG segment A, which calls this column
        /// OcorrenciasParaRetorno.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;

        /// <summary>
        /// Same position as Sequencia, under the name other callers use.
        /// </summary>
        public int NumeroSequencialDoRegistro { get => Sequencia; set => Sequencia = value; }
    }
}
