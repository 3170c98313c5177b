/*
 * Maps the type-0 opening line of a 400-column file for FileHelpers. It carries the company code
 * and name, a three-digit bank code and name, and the recording date. Fields are placed in
 * declaration order at the given widths, so inserting a field moves every column after it.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400.Registros
{
    /// <summary>
    /// DataGravacao is written as ddMMyy, two digits each for day, month and year, so the century
    /// is not stored. CodigoEmpresa is zero-filled on the left to 20 columns, so a ten-digit code
    /// gains ten leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class RibeiraoPretoCob400Header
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
        /// 022-061
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 062-064
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 065-079
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 080-085
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>
        /// 086-394
        /// </summary>
        [FieldFixedLength(309), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
