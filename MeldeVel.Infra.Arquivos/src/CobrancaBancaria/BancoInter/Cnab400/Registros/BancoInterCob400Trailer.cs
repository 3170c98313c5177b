/*
 * Maps the closing line of the remittance for FileHelpers: record type "9" by default, the slip
 * count in columns 2-7 as a zero-padded string (3 becomes "000003"), 387 blanks, and the file
 * sequence number in the last six columns.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoInterCob400Trailer
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeBoletos;

        /// <summary>
        /// 008-394
        /// </summary>
        [FieldFixedLength(387), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
