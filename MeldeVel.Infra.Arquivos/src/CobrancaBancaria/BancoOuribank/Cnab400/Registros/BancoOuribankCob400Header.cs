/*
 * Lays out the Ouribank CNAB400 header, type "0". It holds the company code, the generation date
 * written as day, month and two-digit year, the company name and a seven-digit remittance number,
 * then 320 blanks and the file sequence number, 400 characters in all.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400.Registros
{
    /// <summary>
    /// NumeroDaRemessa is a string zero-padded on the left, so remittance 35 is written as
    /// "0000035". CodigoEmpresa likewise fills its 20 characters with leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoOuribankCob400Header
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
        public string CodigoEmpresa;

        /// <summary>
        /// 022-027
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 028-067
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 068-074
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaRemessa;

        /// <summary>
        /// 075-394
        /// </summary>
        [FieldFixedLength(320), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
