/*
 * Maps the 400-character header line of the NT correspondent's Bradesco CNAB400 file; the widths
 * 1, 6, 20, 40, 327 and 6 add up to 400.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Registros
{
    /// <summary>
    /// TipoDeRegistro defaults to "0", setting the header apart from detail lines marked "1".
    /// DataGravacao is a real DateTime converted with the ddMMyy pattern: day, month and two-digit
    /// year, six digits in all.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderNT
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>
        /// 008-027
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 028-067
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeEmpresa;

        /// <summary>
        /// 068-394
        /// </summary>
        [FieldFixedLength(327), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
