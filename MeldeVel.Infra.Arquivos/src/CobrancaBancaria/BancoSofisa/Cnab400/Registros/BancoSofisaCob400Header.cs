/*
 * Maps the type-0 header line of the Banco Sofisa CNAB400 file for FileHelpers. It carries the
 * service and remittance codes with their literals, the 20-digit company code, the company name,
 * the bank code and name, and the recording date. Filler then runs up to the six-digit
 * NumeroSequencial at 395-400.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSofisa.Cnab400.Registros
{
    /// <summary>
    /// The widths sum to 400: 1+2+15+2+2+7+20+40+3+15+6+281+6. Unlike the Sicredi records, the
    /// closing slot is named NumeroSequencial. DataGravacao is a DateTime written as ddMMyy. The
    /// code fields pad with leading zeros, so a company code of 123 becomes seventeen zeros
    /// followed by 123.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSofisaCob400Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>
        /// 004-018
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 019-020
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro;

        /// <summary>
        /// 021-022
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRemessa;

        /// <summary>
        /// 023-029
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 030-049
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 050-089
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 090-092
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 093-107
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 108-113
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>
        /// 114-394
        /// </summary>
        [FieldFixedLength(281), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
