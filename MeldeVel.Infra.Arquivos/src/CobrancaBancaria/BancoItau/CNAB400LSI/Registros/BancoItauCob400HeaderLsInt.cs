/*
 * Describes the 400-character type-0 header line as thirteen fixed-width fields in declaration
 * order. They hold the bank code, an operation digit, the remessa and service literals with their
 * codes, the ddMMyy generation date, the company and bank names, an identifier, 301 columns of
 * filler and the six-digit NumeroSequencial. The widths add up as 1+3+1+7+15+2+2+6+40+15+1+301+6 =
 * 400.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI.Registros
{
    /// <summary>
    /// Operacao is an int in one zero-padded column, so its value must stay within 0-9. DataGeracao
    /// goes through FileHelpers' date converter with pattern ddMMyy, which gives six characters and
    /// keeps only two digits of the year. TipoDeRegistro starts as "0", and each other field's
    /// columns depend on the widths of all the fields before it.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400HeaderLsInt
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
        public string CodigoBanco;

        /// <summary>
        /// 005-005
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 006-012
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 013-027
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 028-029
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>
        /// 030-031
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCadastro;

        /// <summary>
        /// 032-037
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 038-077
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeEmpresa;

        /// <summary>
        /// 078-092
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 093-093
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Identificador;

        /// <summary>
        /// 094-394
        /// </summary>
        [FieldFixedLength(301), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
