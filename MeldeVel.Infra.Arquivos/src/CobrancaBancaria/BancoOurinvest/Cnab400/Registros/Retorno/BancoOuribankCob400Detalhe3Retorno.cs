/*
 * Maps a type-3 line of the CNAB 400 return file, carrying up to three split-payment
 * beneficiaries, onto public fields through FileHelpers' fixed-length attributes. FileHelpers
 * assigns columns in the order the fields are declared, so moving, adding or resizing a field
 * shifts every column after it. Field initializers only matter when a new instance is written,
 * since reading replaces them with the line's text.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros.Retorno
{
    /// <summary>
    /// ExactLength requires each line to be 400 characters: 43 leading columns, three beneficiary
    /// blocks of 117 columns each, and the 6-column sequence.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoOuribankCob400Detalhe3Retorno
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";
        /// <summary>
        /// FileHelpers parses this 16-column left-aligned field into a long, so the text must be
        /// numeric after trimming.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left)]
        public long IdentificacaoEmpresaNoBanco;
        /// <summary>
        /// Also parsed as a long, so this 12-column field must hold digits after trimming.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left)]
        public long IdentificacaoTituloNoBanco;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoRateio;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoValorInformado;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos;
        /// <summary>
        /// Each beneficiary's bank code sits just before its agency.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco = "237";
        /// <summary>
        /// The agency starts at column 47, after the bank code at 44–46; this first beneficiary
        /// block ends at column 160.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaBeneficiario;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoAgenciaBeneficiario;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteBeneficiario;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoContaCorrenteBeneficiario;
        /// <summary>
        /// Read and written through TwoDecimalsConverter instead of FileHelpers' default decimal
        /// conversion.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorRateio;
        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left)]
        public string NomeBeneficiario;
        [FieldFixedLength(21)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos2;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left)]
        public string IdentificacaoParcela;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left)]
        public string QuantidadeDiasParaCredito;
        /// <summary>
        /// This field declares a date converter with the day-month-year pattern and is typed as
        /// DateTime. Beneficiaries 2 and 3 use DateTime for the same layout.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public System.DateTime DataCredito;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusMotivoOcorrenciaRateio;
        /// <summary>
        /// The second beneficiary block spans columns 161–277 with the same widths as the first,
        /// though some alignments and the type of the days field differ.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco2 = "237";
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaCreditoBeneficiario2;      
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string DigitoAgenciaCreditoBeneficiario2;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteBeneficiario2;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoContaCorrenteBeneficiario2;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorRateio2;
        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left)]
        public string NomeBeneficiario2;
        [FieldFixedLength(21)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos3;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left)]
        public string IdentificacaoParcela2;
        /// <summary>
        /// Typed int here, unlike the first block's string, so these three columns must parse as a
        /// number.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int DiasParaCreditoBeneficiario2;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        [FieldAlign(AlignMode.Right, '0')]
        public System.DateTime DataCreditoBeneficiario2;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusMotivoOcorrenciaRateio2;
        /// <summary>
        /// The third beneficiary block spans columns 278–394.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoBeneficiario3 = "237";
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaBeneficiario3;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string DigitoAgenciaBeneficiario3;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteBeneficiario3;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoContaCorrenteBeneficiario3;
        /// <summary>
        /// With no FieldAlign here, writing uses FileHelpers' default alignment and padding rather
        /// than the zero padding of the other two amounts.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorRateio3;
        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left)]
        public string NomeBeneficiario3;
        [FieldFixedLength(21)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Brancos4;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left)]
        public string IdentificacaoParcela3;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int DiasParaCreditoBeneficiario3;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        [FieldAlign(AlignMode.Right, '0')]
        public System.DateTime DataCreditoBeneficiario3;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusMotivoOcorrenciaRateio3;
        /// <summary>
        /// Columns 395–400, parsed as an int.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int SequencialArquivo;
    }
}
