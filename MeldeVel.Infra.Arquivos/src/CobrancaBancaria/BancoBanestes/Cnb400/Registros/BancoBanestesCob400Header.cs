/*
 * Maps the 400-character header record (type 0) of the Banestes billing file onto positional
 * fields that FileHelpers writes or reads in declaration order. Each field sits at the column
 * range in its summary. The widths add up to exactly 400: 1+3+15+2+1+7+15+7+40+6+297+6.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes.Cnb400.Registros
{
    /// <summary>
    /// FileHelpers pads each value to its width. Right-aligned fields get leading zeros, so a value
    /// 7 in the three-wide Banco field is written 007. Left-aligned fields get trailing spaces. The
    /// generation date goes out as six digits: day, month and two-digit year. TipoDeRegistro starts
    /// as 0, which marks the line as the header.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBanestesCob400Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 005-019
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 020-021
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 022-022
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Operacao;

        /// <summary>
        /// 023-029
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 030-044
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 045-051
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 052-091
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 092-097
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 098-394
        /// </summary>
        [FieldFixedLength(297), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
