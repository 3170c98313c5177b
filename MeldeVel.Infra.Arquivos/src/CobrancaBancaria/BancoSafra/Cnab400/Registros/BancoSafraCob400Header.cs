/*
 * Maps the header line of the Banco Safra CNAB400 file onto a 400-character fixed-length
 * FileHelpers record. It holds service and file literals, branch and account, company and bank
 * names, the generation date, a filler and two sequence numbers. The widths, in declaration order,
 * sum to 400, and the filler spans positions 106 to 388.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400.Registros
{
    /// <summary>
    /// Unlike the detail and trailer records, no field here has a default value, so every value,
    /// TipoRegistro included, comes from the caller. DataGeracao is the only typed field:
    /// FileHelpers writes and reads it with the ddMMyy pattern, two digits each for day, month and
    /// year, which fills its six characters. Agencia and Conta pad with leading zeros, so a branch
    /// of 123 becomes 00123, while the names and literals pad with trailing spaces.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSafraCob400Header
    {
        /// <summary>
        /// 001-002
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoSerivo;

        /// <summary>
        /// 003-017
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 018-018
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro;

        /// <summary>
        /// 019-019
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoArquivo;

        /// <summary>
        /// 020-029
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralArquivo;

        /// <summary>
        /// 030-034
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 035-041
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 042-081
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 082-084
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 085-099
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 100-105
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 106-388
        /// </summary>
        [FieldFixedLength(283), FieldAlign(AlignMode.Left, ' ')]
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
