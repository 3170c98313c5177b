/*
 * Lays out the header line, record type 0, of a Syverel Santander CNAB400 remittance. It holds a
 * 20-digit company code, a two-digit CodigoRemessa, the 40-character company name, the bank code
 * and name, the generation date as ddMMyy and a seven-digit remittance sequence. After 300 blank
 * columns comes the six-digit file sequence.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros
{
    /// <summary>
    /// The widths 1+20+2+40+3+15+6+7+300+6 make 400. CodigoRemessa is an int, so a value of 1 is
    /// written as "01" by the zero padding.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400HeaderSyverel
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-021
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaEmpresa;

        /// <summary>
        /// 022-023
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        /// <summary>
        /// 024-063
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 064-066
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 067-081
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 082-087
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 088-094
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRemessa;

        /// <summary>
        /// 095-394
        /// </summary>
        [FieldFixedLength(300), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
