/*
 * Maps four fixed-width record types for the FileHelpers engine: the G and H detail segments of a
 * DDA title, the batch trailer and the file trailer. FileHelpers reads and writes fields in
 * declaration order, so the order of the members is the column layout. The widths of each class
 * add up to exactly 240 characters, so adding, removing or widening a field shifts every later
 * column. Both segments start with the same 17 key columns: record type, bank, batch, sequence,
 * segment letter, a blank and the movement code.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
 
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BpnParibas.Registros
{
    /// <summary>
    /// Columns 1 to 17 hold the shared key and columns 18 to 61 hold the 44-character barcode.
    /// After that come the issuer, due date, amounts, collection data, first discount, protest and
    /// interest code, ending at column 240.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBpnParibasSegmentoG
    {
        /// <summary>
        /// The initializer only supplies "3" for records built in code. Reading a line overwrites
        /// it with the file's character.
        /// </summary>
        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoLote;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoRegistroNoLote;

        [FieldFixedLength(1)]
        public string CodigoDoSegmento = "G";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos1;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeMovimento;

        [FieldFixedLength(44)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeBarras;

        /// <summary>
        /// This column is parsed as an int, unlike the key columns kept as strings. Leading zeros
        /// are lost on reading and restored by the zero padding on writing.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoInscricaoCedente;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoCedente;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NomeCedente;

        /// <summary>
        /// Parsed with ddMMyyyy, so the eight characters must form day, month and four-digit year.
        /// A blank or zero-filled value does not parse into a DateTime.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataVencimento;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorNominalTitulo;

        /// <summary>
        /// This amount sets both zero alignment and FiveDecimalsConverter, while the other amounts
        /// rely on their converter alone.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(FiveDecimalsConverter))]
        public decimal QuantidadeMoeda;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoMoeda;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NumeroDocumentoCobranca;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobrancaDigito;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string PracaCobranca;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CarteiraCobranca;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int EspecieTitulo;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime EmissaoTitulo;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal JurosDeMora;

        /// <summary>
        /// Nullable, so a blank column can hold no value. The Data1Desconto field that follows is a
        /// plain string, so an empty or zeroed date passes through without the date parsing applied
        /// to DataVencimento.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public Nullable<int> Codigo1Desconto;

        [FieldFixedLength(8)]
        public string Data1Desconto;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal Valor1Desconto;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoProtesto;
        
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroDiaProtesto;

        /// <summary>
        /// Kept as text like the discount dates, so no date pattern is applied.
        /// </summary>
        [FieldFixedLength(8)]
        public string DataLimiteProtesto;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoJuros;
    }

    /// <summary>
    /// Repeats the 17-column key of segment G. It continues with the guarantor, the second and
    /// third discounts, the fine, the rebate and two 40-character instruction lines, ending exactly
    /// at column 240.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBpnParibasSegmentoH
    {
        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoLote;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoRegistroNoLote;

        /// <summary>
        /// Default letter for records built in code. Reading replaces it, so the segment type of a
        /// parsed line is known only from this field's value.
        /// </summary>
        [FieldFixedLength(1)]
        public string CodigoDoSegmento = "H";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos1;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeMovimento;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoInscricaoSacadorAvalista;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoSacadorAvalista;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NomeSacadorAvalista;

        /// <summary>
        /// The second and third discounts follow the first one in segment G: a nullable code, the
        /// date as text and the amount through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public Nullable<int> Codigo2Desconto;

        [FieldFixedLength(8)]
        public string Data2Desconto;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal Valor2Desconto;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public Nullable<int> Codigo3Desconto;

        [FieldFixedLength(8)]
        public string Data3Desconto;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal Valor3Desconto;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        [FieldFixedLength(8)]
        public string DataMulta;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorMulta;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorAbatimento;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Instrucao1;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Instrucao2;
    }


    /// <summary>
    /// Batch trailer widths: 1+3+4+9+6+18+18+181 = 240.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBpnParibasTrailerLote
    {
        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "5";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoLote;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos01;

        /// <summary>
        /// Counts and totals here are strings, so this record neither computes nor checks them.
        /// They must be filled already formatted, and zero padding on the left only completes short
        /// values.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuatidadeRegistros;

        [FieldFixedLength(18)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosTitulos;

        [FieldFixedLength(18)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeMoeda;

        [FieldFixedLength(181)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos02;

    }

    /// <summary>
    /// File trailer widths: 1+3+4+9+6+6+211 = 240, with batch and record totals as six-character
    /// zero-padded text.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBpnParibasTrailerArquivo
    {
        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "9";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeLote;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos01;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TotalLotes;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TotalRegistros;

        [FieldFixedLength(211)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos02;

    }
}
