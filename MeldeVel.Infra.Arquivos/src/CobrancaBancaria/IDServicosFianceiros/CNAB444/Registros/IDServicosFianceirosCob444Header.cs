/*
 * Maps the 444-character header line of the remittance file with FileHelpers, which reads and
 * writes fields in declaration order. The widths add up to exactly 444
 * (1+10+1+7+2+6+2+40+1+362+6+6), so changing any width or moving a field shifts every later
 * column. TipoDeRegistro is preset so a new header object already carries its record type.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444.Registros
{
    /// <summary>
    /// FixedLengthRecord gives each field its exact width, padded on write as its FieldAlign says.
    /// For example, zero-filled right alignment turns "1" in a six-wide field into "000001", and
    /// the date field is written as six digits, two each for day, month and year.
    /// </summary>
    [FixedLengthRecord]
    public class IDServicosFianceirosCob444Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroBanco;

        /// <summary>
        /// 012-012
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int IdentificacaoDoArquivoRemessa;

        /// <summary>
        /// 013-019
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 020-021
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>
        /// 022-027
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>
        /// 028-029
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOriginador;

        /// <summary>
        /// 030-069
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeOriginador;

        /// <summary>
        /// 070-070
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoSistema;

        /// <summary>
        /// 071-432
        /// </summary>
        [FieldFixedLength(362), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 433-438
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// 439-444
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
