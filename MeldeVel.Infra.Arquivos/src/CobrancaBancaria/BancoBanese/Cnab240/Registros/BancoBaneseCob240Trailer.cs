/*
 * Describes the fixed-width trailer that closes a Banese CNAB 240 file, read and written by
 * FileHelpers from the widths and alignments below. The widths add up to 240 characters, so
 * changing one width means adjusting a filler to keep that record length. TipoDeRegistro defaults
 * to 9.
 */
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanese.Cnab240.Registros {
    [FileHelpers.FixedLengthRecord]
    public class BancoBaneseCob240Trailer {

        [FileHelpers.FieldFixedLength(3)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// Right-aligned with '9' as padding, so a short or empty value is filled with nines up to
        /// four characters, unlike the zero-padded numeric fields.
        /// </summary>
        [FileHelpers.FieldFixedLength(4)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right,'9')]
        public string LoteDeServico;

        [FileHelpers.FieldFixedLength(1)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '9')]
        public string TipoDeRegistro = "9";

        [FileHelpers.FieldFixedLength(9)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Left, ' ')]
        public string Brancos;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeLote;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string QuantidadeRegistro;

        [FileHelpers.FieldFixedLength(6)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Right, '0')]
        public string Zeros;

        [FileHelpers.FieldFixedLength(205)]
        [FileHelpers.FieldAlign(FileHelpers.AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
