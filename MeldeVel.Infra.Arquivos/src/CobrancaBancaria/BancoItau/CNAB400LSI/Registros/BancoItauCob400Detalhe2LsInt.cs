/*
 * Maps the type "2" line that carries a slip's fine for FileHelpers: a two-digit fine code, the
 * fine date written as ddMMyy, the fine amount through TwoDecimalsConverter, 372 blanks and the
 * sequence number.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI.Registros
{
    /// <summary>
    /// Widths 1 + 2 + 6 + 13 + 372 + 6 make 400. DataMulta is a non-nullable DateTime, so a line
    /// written without a fine still carries a date, "010101" if left unset.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe2LsInt
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataMulta;

        /// <summary>
        /// 010-022
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMulta;

        /// <summary>
        /// 023-394
        /// </summary>
        [FieldFixedLength(372), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
