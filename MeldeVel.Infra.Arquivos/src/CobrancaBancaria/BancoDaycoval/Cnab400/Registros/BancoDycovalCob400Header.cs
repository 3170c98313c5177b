/*
 * Lays out the type-0 first line of a Banco Daycoval CNAB 400 remittance as a 400-character
 * FileHelpers fixed-length record, written in declaration order. It identifies the bank, the
 * service, the company and the generation date.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400.Registros
{
    /// <summary>
    /// Operacao is an int one character wide, so only a single digit fits. Here LiteralServico
    /// comes before TipoDeServico, and CodigoDaEmpresa comes before DataGeracao. The Finvest header
    /// puts the service type first and the company name before the date, so the two headers cannot
    /// share a field order. CodigoDaEmpresa is zero-padded to 20 characters.
    /// </summary>
    [FixedLengthRecord]
    public class BancoDycovalCob400Header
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
        public string CodigoDoBanco;

        /// <summary>
        /// 005-019
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 020-020
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 021-027
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 028-042
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 043-044
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 045-064
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaEmpresa;

        /// <summary>
        /// 065-070
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 071-110
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 111-394
        /// </summary>
        [FieldFixedLength(284), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
