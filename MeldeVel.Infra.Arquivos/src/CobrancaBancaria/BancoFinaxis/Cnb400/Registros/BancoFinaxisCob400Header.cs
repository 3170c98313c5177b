/*
 * Lays out the type-0 opening line of a Banco Finaxis CNAB 400 remittance as a 400-character
 * FileHelpers fixed-length record, filled in declaration order. The operation digit sits at
 * position 2. The beneficiary code and name come before the bank code and name, an order different
 * from the Daycoval and Finvest headers.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros
{
    /// <summary>
    /// SequencialDaRemessa is left-aligned and padded with spaces over 10 characters, so remittance
    /// 7 becomes a 7 followed by nine spaces. SequencialArquivo is zero-padded instead, so the
    /// first line gets 000001. Operacao is a one-character int, so only a single digit fits.
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinaxisCob400Header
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
        public int Operacao;

        /// <summary>
        /// 003-009
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 010-024
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 025-044
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoCedente;

        /// <summary>
        /// 045-084
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoCedente;

        /// <summary>
        /// 085-087
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 088-102
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 103-108
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDeGravacao;

        /// <summary>
        /// 109-118
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string SequencialDaRemessa;

        /// <summary>
        /// 119-394
        /// </summary>
        [FieldFixedLength(276), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
