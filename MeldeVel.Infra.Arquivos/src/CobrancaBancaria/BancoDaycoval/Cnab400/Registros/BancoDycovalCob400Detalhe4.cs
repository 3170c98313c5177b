/*
 * Lays out the type-4 line of the Daycoval CNAB 400 remittance as a 400-character FileHelpers
 * fixed-length record. It carries an invoice number, its value, its issue date and a 44-character
 * access key.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400.Registros
{
    /// <summary>
    /// The widths sum to 400 (1+15+13+6+44+315+6), with 315 filler characters before the six-digit
    /// zero-padded sequence. ChaveAcesso is right-aligned with zeros, so a key shorter than 44
    /// characters gains leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoDycovalCob400Detalhe4
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-016
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal;

        /// <summary>
        /// 017-029
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNota;

        /// <summary>
        /// 030-035
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 036-079
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso;

        /// <summary>
        /// 080-394
        /// </summary>
        [FieldFixedLength(315), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
