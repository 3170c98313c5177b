/*
 * Maps a 400-character type-5 line that carries a second and a third discount. Each has a
 * six-character limit date kept as plain text and a 13-character amount passed through
 * TwoDecimalsConverter. Column 1 is preset to "5".
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros
{
    /// <summary>
    /// Widths 1+6+13+6+13+355+6 add up to 400. The dates get no date converter, so the caller
    /// supplies their digits, which are padded on the left with zeros to six characters.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Detalhe5Descontos
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteSegundoDesconto;

        /// <summary>
        /// 008-020
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorSegundoDesconto;

        /// <summary>
        /// 021-026
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteTerceiroDesconto;

        /// <summary>
        /// 027-039
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTerceiroDesconto;

        /// <summary>
        /// 040-394
        /// </summary>
        [FieldFixedLength(355), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
