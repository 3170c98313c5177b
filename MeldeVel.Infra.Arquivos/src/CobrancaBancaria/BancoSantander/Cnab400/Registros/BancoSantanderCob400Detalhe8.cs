/*
 * Maps the type-8 detail record of the Santander CNAB400 file onto a 400-character FileHelpers
 * line. It holds the payment type and count, maximum and minimum values and percentages, a Pix key
 * type, the key itself in 77 characters and a 35-character Txid. The widths, in declaration order,
 * sum to 400, with filler from 156 to 394 and SequencialArquivo at 395 to 400.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400.Registros
{
    /// <summary>
    /// TipoDeRegistro defaults to 8. QuantidadeDePagamentos is an int padded to two digits, so 3 is
    /// written as 03 and values above 99 do not fit its width. The four limit fields use
    /// TwoDecimalsConverter, with the values in 13 characters and the percentages in 5. ChavePix
    /// and Txid pad with trailing spaces.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe8
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "8";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDePagamento;

        /// <summary>
        /// 004-005
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeDePagamentos;

        /// <summary>
        /// 006-006
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoValorInformado;

        /// <summary>
        /// 007-019
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximo;

        /// <summary>
        /// 020-024
        /// </summary>
        [FieldFixedLength(5), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualMaximo;

        /// <summary>
        /// 025-037
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimo;

        /// <summary>
        /// 038-042
        /// </summary>
        [FieldFixedLength(5), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualMinimo;

        /// <summary>
        /// 043-043
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoChavePix;

        /// <summary>
        /// 044-120
        /// </summary>
        [FieldFixedLength(77), FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        /// <summary>
        /// 121-155
        /// </summary>
        [FieldFixedLength(35), FieldAlign(AlignMode.Left, ' ')]
        public string Txid;

        /// <summary>
        /// 156-394
        /// </summary>
        [FieldFixedLength(239), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
