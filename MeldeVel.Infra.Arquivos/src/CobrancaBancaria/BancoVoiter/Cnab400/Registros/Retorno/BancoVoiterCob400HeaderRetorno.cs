/*
 * Describes the opening record of a Banco Voiter CNAB 400 return file. Only the ddMMyy generation
 * date (2-7) and the three-digit bank code (8-10) are mapped, and columns 11 to 400 go into
 * Brancos.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400.Registros.Retorno
{
    /// <summary>
    /// Like the type-1 return record, it carries no sequence field.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVoiterCob400HeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 008-010
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 011-400
        /// </summary>
        [FieldFixedLength(390), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
