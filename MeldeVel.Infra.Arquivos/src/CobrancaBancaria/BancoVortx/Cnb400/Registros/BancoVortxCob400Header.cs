/*
 * Describes the opening record of the Banco Vortx 400-column remittance as a FileHelpers
 * fixed-length record. It holds type "0", a one-digit remittance identifier, the remittance and
 * service literals, the service code, a seven-digit account number and the company name. These are
 * followed by the bank code and name, the ddMMyy recording date, the remittance sequence number,
 * blanks up to column 394 and the six-digit record sequence.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros
{
    /// <summary>
    /// IdentificacaoDoArquivoRemessa is an int one column wide, so it holds a single digit.
    /// NumeroSequencialDeRemessa is left-aligned and space-padded, not zero-padded: 42 is written
    /// as 42 followed by eight spaces. SequencialRegistro is a string zero-padded to six columns.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVortxCob400Header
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
        public int IdentificacaoDoArquivoRemessa;

        /// <summary>
        /// 003-009
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 010-011
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoServico;

        /// <summary>
        /// 012-026
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 027-033
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaContaGrafeno;

        /// <summary>
        /// 034-073
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 074-076
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 077-091
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 092-097
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDeGravacaoDoArquivo;

        /// <summary>
        /// 098-107
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroSequencialDeRemessa;

        /// <summary>
        /// 108-394
        /// </summary>
        [FieldFixedLength(287), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
