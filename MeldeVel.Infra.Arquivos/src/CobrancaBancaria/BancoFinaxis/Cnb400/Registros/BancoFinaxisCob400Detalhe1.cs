/*
 * Describes one fixed-width detail line of record type "1" that FileHelpers reads or writes field
 * by field in declaration order. The FieldFixedLength values add up to 400 characters
 * (1+19+17+25+...+43+6), so they set each column's offset and the total line length. Fields
 * aligned right with '0' are padded with leading zeros, and fields aligned left with ' ' get
 * trailing spaces. Money fields go through TwoDecimalsConverter. The two DateTime fields use the
 * ddMMyy date converter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros
{
    [FixedLengthRecord]
    public class BancoFinaxisCob400Detalhe1
    {
        #region Fields

        /// <summary>
        /// The default puts "1" in column 1, so callers never need to set the record type
        /// themselves.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// FileHelpers maps fields in declaration order, so inserting, removing or moving any field
        /// here shifts every later column of the line.
        /// </summary>
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        /// <summary>
        /// Occupies columns 21 to 37. A shorter value is padded with zeros on the left.
        /// </summary>
        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaEmpresa;

        /// <summary>
        /// Left-aligned, so a short value is kept as typed and padded with trailing spaces up to 25
        /// characters.
        /// </summary>
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ControleDoParticipante;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeMulta;

        /// <summary>
        /// Only four columns wide. The text that TwoDecimalsConverter produces is zero-padded on
        /// the left to fill them.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal PercentualDeMulta;

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoDoNossoNumero;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros3;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmissaoDaPapeleta;

        /// <summary>
        /// Both this default and Identificacao below start as "N". EnderecamentoDebitoAutomatico
        /// starts as "2", so new instances carry these values unless they are overwritten.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DebitoAutomatico = "N";

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EnderecamentoDebitoAutomatico = "2";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoTitulo;

        /// <summary>
        /// Stored as day, month and two-digit year in six characters, so the century is not kept in
        /// the line.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDeVencimento;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorNominal;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDeCobranca;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EspecieDeTitulo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao = "N";

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDeEmissao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string InstrucaoCartorio;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PrazoParaEnvioACartorio;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal JurosAposVencimento;

        /// <summary>
        /// Unlike the DateTime fields, this date-like value is a plain string written as given. The
        /// caller must supply its six characters already formatted, and a shorter value is
        /// left-padded with zeros.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteConcessaoDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros4;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorAbatimento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDocumentoSacado;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CpfCnpjSacado;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoSacado;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoSacado;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string PrimeiraMensagem;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CepDoSacado;

        /// <summary>
        /// One column wider than CpfCnpjSacado (15 against 14). The same number string therefore
        /// gets one more leading zero here.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CnpjCpfDoCedente;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(43)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoCedente;

        /// <summary>
        /// Fills the last six columns, 395 to 400. The value is left-padded with zeros, so "3" is
        /// written as "000003".
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        #endregion Fields
    }
}
