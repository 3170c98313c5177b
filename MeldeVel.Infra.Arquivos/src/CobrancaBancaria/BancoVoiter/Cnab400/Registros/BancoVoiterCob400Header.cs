/*
 * Describes the opening record of the Banco Voiter CNAB 400 remittance. It holds type "0", the
 * 20-column agreement code zero-padded on the left, the company name, the generation date as
 * ddMMyy, 327 blank columns and the sequence number.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400.Registros
{
    /// <summary>
    /// SequencialArquivo is an int written as six zero-padded digits, so a value of 1 becomes
    /// 000001.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVoiterCob400Header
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
        public string CodigoConvenio;

        /// <summary>
        /// 022-061
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 062-067
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 068-394
        /// </summary>
        [FieldFixedLength(327), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int SequencialArquivo;
    }
}
