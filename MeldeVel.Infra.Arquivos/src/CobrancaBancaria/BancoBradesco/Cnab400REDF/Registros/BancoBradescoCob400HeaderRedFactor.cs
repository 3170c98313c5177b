/*
 * Maps the header line of this layout's 400-character remittance file for FileHelpers, with fields
 * written in declaration order. TipoDeRegistro defaults to "0". Instead of agency and account, it
 * carries a 20-digit company code in columns 5-24 and a seven-digit remittance number in columns
 * 111-117. DataGeracao is a DateTime written as ddMMyy.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400REDF.Registros
{
    /// <summary>
    /// Widths total 400. The fields from TipoDeRegistro to NumeroDaRemessa add up to 117 columns
    /// (1+3+20+1+7+15+2+6+40+15+7), the 277 blanks fill 118-394 and the sequence takes 395-400.
    /// NumeroDaRemessa "42" is written as "0000042", and CodigoDaEmpresa is likewise zero-filled to
    /// all 20 columns.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderRedFactor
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
        /// 005-024
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaEmpresa;

        /// <summary>
        /// 025-025
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int IdentificacaoRemessa;

        /// <summary>
        /// 026-032
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 033-047
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 048-049
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeServico;

        /// <summary>
        /// 050-055
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 056-095
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 096-110
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 111-117
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaRemessa;

        /// <summary>
        /// 118-394
        /// </summary>
        [FieldFixedLength(277), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
