/*
 * Fixed-width layout of a Cnab240 segment B detail record for FileHelpers. Field widths add up to
 * 240 characters, and FileHelpers takes the columns in declaration order, so moving or resizing a
 * field shifts every column after it. CodigoDoBanco, TipoDeRegistro and Segmento start with fixed
 * values, while the other fields start empty or zero.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab240.Lote1
{
    [FixedLengthRecord()]
    public class Safra240SegmentoB
    {
        [FieldFixedLength(3)]
        [CampoObrigatorio]
        public string CodigoDoBanco = "422";

        /// <summary>
        /// Right alignment with '0' left-pads numbers, e.g. lote 1 is written as "0001".
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoDoLote;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencialDoRegistro;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public string Segmento = "B";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string FormaIniciacao;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public int TipoDaInscricaoDoFavorecido;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumerodaInscricaoDoFavorecido;

        /// <summary>
        /// No FieldAlign here, so FileHelpers' default alignment applies to the address.
        /// </summary>
        [FieldFixedLength(30)]
        public string EnderecoDoFavorecido;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoFavorecido;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ComplementoDoFavorecido;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string BairroDoFavorecido;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CidadeDoFavorecido;

        /// <summary>
        /// Left alignment with '0' pads on the right, so a short value such as "123" becomes
        /// "12300000".
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, '0')]
        public string CepDoFavorecido;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EstadoDoFavorecido;

        /// <summary>
        /// Written as eight digits, day then month then four-digit year, with no separators.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoVencimento;

        /// <summary>
        /// The five monetary fields share TwoDecimalsConverter and 15 zero-padded columns each,
        /// together columns 136 to 210.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoDocumento;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeAbatimento;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoDesconto;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeMora;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeMulta;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NrDocumentoDoFavorecido;

        /// <summary>
        /// One column, right-aligned with '0', so an empty string is written as "0".
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AvisoAoFavorecido;

        /// <summary>
        /// Right-aligned with spaces, so short codes get blanks on the left.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string CodigoUgCentraliuzadora;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Ocorrencias;


    }
}
