/*
 * Defines the fixed-width layout of one type 1 detail line for FileHelpers, which maps the public
 * fields to columns strictly in declaration order. The widths add up to 400 columns, the same as
 * the type 2 detail, so reordering, adding or resizing a field shifts every later column. Most
 * values are strings that the caller must supply already formatted. The money fields are decimals
 * that pass through TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoArttaCob400Detalhe1
    {
        /// <summary>
        /// The record-type digit takes column 1. It defaults to "1", so a new instance identifies
        /// itself without being assigned.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistroDetalhe = "1";

        /// <summary>
        /// Filler field: it is left-aligned with space padding, so leaving it empty still produces
        /// 19 blank columns.
        /// </summary>
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaBeneficiaria;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContaBeneficiaria;

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControleParticipante;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CampoMulta;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PercentualMulta;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zero;

        /// <summary>
        /// The value is right-aligned and zero-padded to 10 columns, so "123" is written as
        /// "0000000123".
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoAutoConferencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDescontoPorDia;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PagamentoDisponiveis;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoOcorrencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// The value is a decimal rather than a string, so TwoDecimalsConverter produces its text
        /// before FileHelpers pads it with zeros to 13 columns.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorTitulo;

        /// <summary>
        /// The bank code defaults to "482", which is the same code RetornoBancoArttaCob400 stamps
        /// on every occurrence it reads.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoDebitado = "482";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDepositaria;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTitulo;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataEmissaoTitulo;

        /// <summary>
        /// Unlike the other numeric fields, this one aligns left, so any zero padding goes on the
        /// right. An empty value still yields "0000".
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Zeros;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorMoraDia;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorIof;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorAbatimento;

        /// <summary>
        /// This is an int rather than a string, so the number is padded into two columns: 1 becomes
        /// "01", and the default 0 becomes "00".
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoInscricaoPagador;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoPagador;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string PrimeiraMensagem;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        [FieldFixedLength(60)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SacadorAvalista;

        /// <summary>
        /// The six-digit sequence occupies the last columns, 395 to 400, and closes the line.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencialFinal;
    }
}
