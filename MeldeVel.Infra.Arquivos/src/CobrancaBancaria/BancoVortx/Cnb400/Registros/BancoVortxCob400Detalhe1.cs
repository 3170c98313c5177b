/*
 * Describes one 400-character detail line whose first character is 1, for the FileHelpers
 * fixed-length engines. FileHelpers maps the public fields in declaration order at the widths
 * given, so each column's position is the running sum of the widths before it: the 19 reserved
 * characters fill 2–20 and SequencialRegistro ends at 400. Right-aligned text is left-padded with
 * the given fill character, left-aligned text is right-padded with spaces, and decimals and dates
 * are written through the declared converters. Reordering, adding or resizing any field shifts
 * every later column.
 */
using MeldeVel.Infra.Arquivos.Conversores;
using FileHelpers;
using System;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros
{
    /// <summary>
    /// The widths declared below add up to exactly 400 characters, which is the full line length.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe1
    {
        /// <summary>
        /// Defaults to "1", so a new instance is already tagged as a type-1 line; the first
        /// character is what tells the detail types apart.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado002A020;

        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaEmpresaBeneficiariaNoBanco;

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDeControleDoParticipante;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBancoASerDebitadoNaCamaraDeCompensacao;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CampoDeMulta;

        /// <summary>
        /// Positions 67–70, written through TwoDecimalsConverter rather than the default decimal
        /// formatting.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal PercentualDeMulta;

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoDoNossoNumero;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal DescontoPorDia;

        /// <summary>
        /// Reserved columns 93–106. The position range in the name matches the running widths
        /// above, so it is a checkpoint when earlier fields are edited.
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado093A106;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaOcorrencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// This field is pre-set to "01" and the next one to "N", so both columns are filled even
        /// when the caller never assigns them.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string QuantidadeDePagamentosPossiveis = "01";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao = "N";

        /// <summary>
        /// Written as six-character ddMMyy, so an unassigned DateTime (01/01/0001) is written as
        /// 010101.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDoVencimentoDoTitulo;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoTitulo;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancoEncarregadoDaCobranca;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDepositaria;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EspecieDeTitulo;

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDaEmissaoDoTitulo;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado157A160;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorASerCobradoPorDiaDeAtraso;

        /// <summary>
        /// Unlike the DateTime fields, this date is plain text that the caller formats; anything
        /// shorter than six characters is zero-padded on the left.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteParaConcessaoDeDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoIof;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoAbatimento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricaoDoPagador;

        /// <summary>
        /// Right-aligned but padded with spaces instead of zeros, so a short number leaves leading
        /// blanks.
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NumeroDeInscricaoDoPagador;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoPagador;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoPagador;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CepDoPagador;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SufixoDoCepDoPagador;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DocumentoDoSacadorAvalista;

        [FieldFixedLength(45)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoSacadorAvalista;

        /// <summary>
        /// Positions 395–400, zero-padded; nothing in this class numbers the lines, so the caller
        /// sets it.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
