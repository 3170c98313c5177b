/*
 * Describes, through FileHelpers attributes, the three fixed-width records of an Itaú Pix charge
 * remittance: a header, one type-1 detail per charge and a trailer. The order of the fields in
 * each class is the column order on the line. Every record is 750 characters wide, and
 * FixedMode.ExactLength makes the engine reject a line of any other length when reading. Each
 * record ends with a six-digit file sequence and a one-digit record type, and the type's default
 * value marks which record the line is.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros
{
    /// <summary>
    /// The header widths add up to 750: 160 characters of data, 583 blanks, the 6-digit sequence
    /// and the 1-digit type. Changing any width means resizing Brancos3 to keep the total.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobPix750Header
    {

        [FieldFixedLength(01), FieldAlign(AlignMode.Right, '0')]
        public string Operacao;

        [FieldFixedLength(07), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        [FieldFixedLength(02), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        [FieldFixedLength(08), FieldAlign(AlignMode.Right, '0')]
        public string IspbRecebedor;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoEmpresa;

        [FieldFixedLength(04), FieldAlign(AlignMode.Left, ' ')]
        public string Agencia;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Conta;

        [FieldFixedLength(04), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeConta;

        [FieldFixedLength(77), FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        /// <summary>
        /// Written as day, month and four-digit year with no separators, eight digits in all.
        /// </summary>
        [FieldFixedLength(08), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// Filler that pads the header to column 743, ahead of the sequence and type.
        /// </summary>
        [FieldFixedLength(583), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(06), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// Initialized to "0" so every new header carries its record type in the last column
        /// without the caller setting it.
        /// </summary>
        [FieldFixedLength(01), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";
    }

    /// <summary>
    /// The detail widths also total 750. Amounts, payer data and the three date strings fill
    /// columns 1 to 743, before the sequence and type.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobPix750Detalhe1
    {

        #region OK
        [FieldFixedLength(02), FieldAlign(AlignMode.Right, '0')]
        public string EmpresaTipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')]
        public string EmpresaInscricao;

        [FieldFixedLength(04), FieldAlign(AlignMode.Left, ' ')]
        public string Agencia;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Conta;

        [FieldFixedLength(04), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeConta;

        [FieldFixedLength(77), FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        [FieldFixedLength(01), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeCobranca;

        [FieldFixedLength(02), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        [FieldFixedLength(35), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorDocumento;

        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// Unlike DataVencimento, this is a 15-character zero-filled string and not a date, so its
        /// content is whatever text the caller puts in.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string DataExpiracao;

        [FieldFixedLength(08), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// Because the padding character is 'S', an empty value still goes out as one 'S'.
        /// PermiteAlterarValor and AlteracaoPayload work the same way with 'N'.
        /// </summary>
        [FieldFixedLength(01), FieldAlign(AlignMode.Left, 'S')]
        public string AceitoAposVencimento;

        /// <summary>
        /// Each of the four amounts takes 18 columns, right-aligned with zeros.
        /// TwoDecimalsConverter turns the decimal into that text and back.
        /// </summary>
        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoTitulo;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorJuros;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorMulta;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDesconto;

        [FieldFixedLength(01), FieldAlign(AlignMode.Left, 'N')]
        public string PermiteAlterarValor;

        [FieldFixedLength(02), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        [FieldFixedLength(140), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        [FieldFixedLength(140), FieldAlign(AlignMode.Left, ' ')]
        public string SolicitacaoPagador;

        [FieldFixedLength(01), FieldAlign(AlignMode.Left, 'N')]
        public string AlteracaoPayload;

        [FieldFixedLength(22), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// The interest, fine and discount dates are plain strings zero-filled to eight characters,
        /// so an empty one is written as eight zeros instead of being formatted as a date.
        /// </summary>
        [FieldFixedLength(08), FieldAlign(AlignMode.Right, '0')]
        public string DataJuros;

        [FieldFixedLength(08), FieldAlign(AlignMode.Right, '0')]
        public string DataMulta;

        [FieldFixedLength(08), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto;

        [FieldFixedLength(119), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(06), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// Defaults to "1", the type of the charge detail.
        /// </summary>
        [FieldFixedLength(01), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";
        #endregion
    }

    /// <summary>
    /// The trailer carries no data: 743 blanks, the sequence and type "9", again 750 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobPix750Trailer
    {

        [FieldFixedLength(743), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(06), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        [FieldFixedLength(01), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";
    }
}
