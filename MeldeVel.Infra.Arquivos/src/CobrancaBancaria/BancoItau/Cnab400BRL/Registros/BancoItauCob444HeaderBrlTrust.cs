/*
 * Describes the 444-character type-0 header line used with BancoItauCob444Detalhe1BrlTrust and
 * BancoItauCob444TrailerBrlTrust. Its fields hold the bank and remessa codes with their literals,
 * the service and originator codes, the ddMMyy generation date, the company and bank names, a
 * seven-digit NumeroRemessa, bank code, branch and account, 323 columns of filler and
 * SequencialArquivo at 439-444.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400BRL.Registros
{
    /// <summary>
    /// Two fields hold three-digit bank codes, Banco at 002-004 and CodigoBanco at 101-103, and
    /// each is set on its own. CodigoRemessa is an int in two zero-padded columns, so 1 is written
    /// as "01" and values must stay within 0-99. The widths run 1+3+2+7+15+2+2+6+40+15+7+3+5+7 =
    /// 115, so Brancos starts at 116 and its 323 columns end at 438.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob444HeaderBrlTrust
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
        /// 005-006
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        /// <summary>
        /// 007-013
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 014-028
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 029-030
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 031-032
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOriginador;

        /// <summary>
        /// 033-038
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 039-078
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 079-093
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 094-100
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroRemessa;

        /// <summary>
        /// 101-103
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 104-108
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 109-115
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 116-438
        /// </summary>
        [FieldFixedLength(323), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 439-444
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
