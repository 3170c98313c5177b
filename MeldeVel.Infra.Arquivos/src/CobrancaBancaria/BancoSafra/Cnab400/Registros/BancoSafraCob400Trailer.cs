/*
 * Maps the type-9 trailer line of the Banco Safra CNAB400 file, which holds the count and the
 * total value of the slips, onto a 400-character FileHelpers record. The widths 1, 6, 13, 368, 6
 * and 6 sum to 400.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400.Registros
{
    /// <summary>
    /// TipoDeRegistro defaults to 9. QuantidadeTitulos is a string, so the caller turns the count
    /// into text, and alignment then pads it, turning 25 into 000025.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSafraCob400Trailer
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
        public string QuantidadeTitulos;

        /// <summary>
        /// 008-020
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalTitulos;

        /// <summary>
        /// 021-388
        /// </summary>
        [FieldFixedLength(368), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 389-394
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
