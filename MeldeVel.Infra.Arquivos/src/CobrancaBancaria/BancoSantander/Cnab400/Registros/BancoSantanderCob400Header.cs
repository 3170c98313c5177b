/*
 * Describes the 400-character header line of a Banco Santander CNAB400 remittance file so that
 * FileHelpers can read or write it by position. Each public field takes the width in its
 * FieldFixedLength attribute, in declaration order, and the summary above it gives the 1-based
 * start and end columns. When the record is written, right-aligned fields are filled with zeros on
 * the left and left-aligned ones with spaces on the right. DataGeracao is written and parsed as
 * ddMMyy: six characters with a two-digit year.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400.Registros
{
    /// <summary>
    /// The widths add up to exactly 400 (1+1+7+2+15+20+30+3+15+6+16+278+6). Adding, removing,
    /// resizing or reordering any field therefore shifts every later column. TipoDeRegistro starts
    /// as "0", so a new header is already tagged with its record type.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        /// <summary>
        /// 003-009
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 010-011
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 012-026
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 027-046
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeTransmissao;

        /// <summary>
        /// 047-076
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 077-079
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 080-094
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 095-100
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 101-116
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        /// <summary>
        /// 117-394
        /// </summary>
        [FieldFixedLength(278), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
