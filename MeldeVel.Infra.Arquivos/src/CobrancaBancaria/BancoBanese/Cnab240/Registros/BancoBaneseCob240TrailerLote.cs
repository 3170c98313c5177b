/*
 * Describes the fixed-width lot trailer, record type 5, of a Banese CNAB 240 file, laid out by
 * FileHelpers from the widths and alignments below. After the bank, lot and type fields it holds
 * the lot's record count. Then comes a count and a total amount for each of simples, vinculada,
 * caucionada and descontada charges. The widths sum to 240 characters, and the two blank fillers
 * at the end take the last 125.
 */
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanese.Cnab240.Registros {
    [FileHelpers.FixedLengthRecord]
    public class BancoBaneseCob240TrailerLote {

        [FileHelpers.FieldFixedLength(3)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// Padded with '0' here, whereas the file trailer pads its lot number with '9'.
        /// </summary>
        [FileHelpers.FieldFixedLength(4)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string LoteDeServico;

        [FileHelpers.FieldFixedLength(1)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '9')]
        public string TipoDeRegistro = "5";

        [FileHelpers.FieldFixedLength(9)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Left, ' ')]
        public string Brancos;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeRegistroLote;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaSimples;

        /// <summary>
        /// Each amount is formatted by TwoDecimalsConverter, and the result is right-aligned and
        /// zero-padded to 17 characters. The same applies to the other three totals.
        /// </summary>
        [FileHelpers.FieldFixedLength(17)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        [FileHelpers.FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        public decimal ValorTituloCobrancaSimples;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaVinculada;

        [FileHelpers.FieldFixedLength(17)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        [FileHelpers.FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        public decimal ValorTituloCobrancaVinculada;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaCaucionada;

        [FileHelpers.FieldFixedLength(17)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        [FileHelpers.FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        public decimal ValorTituloCobrancaCaucionada;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaDescontada;

        [FileHelpers.FieldFixedLength(17)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        [FileHelpers.FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        public decimal ValorTituloCobrancaDescontada;

        /// <summary>
        /// Brancos3 and Brancos4 together fill positions 116 to 240 with spaces.
        /// </summary>
        [FileHelpers.FieldFixedLength(8)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Left, ' ')]
        public string Brancos3;

        [FileHelpers.FieldFixedLength(117)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Left, ' ')]
        public string Brancos4;
    }
}
