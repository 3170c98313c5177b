/*
 * Maps one 400-column line of type 4 for FileHelpers. FileHelpers reads and writes the public
 * fields in declaration order, each at its fixed width, so the columns follow from the widths
 * 1+2+15+15+6+44+15+15+281+6. The record holds up to three note numbers, plus the value, issue
 * date and 44-column access key of the first. Text fields aligned right with '0' get zeros on the
 * left, so a NotaFiscal1 of 123 is written as twelve zeros then 123.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400.Registros
{
    /// <summary>
    /// Moving, adding or resizing a field shifts every later column. DataEmissaoNota1 is written as
    /// two digits each for day, month and year. TipoDeRegistro starts as "4" on each new instance,
    /// while NumeroSequencial must be set by the caller.
    /// </summary>
    [FixedLengthRecord]
    public class BancoRendimentoCob400RegistroNFE
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro;

        /// <summary>
        /// 004-018
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal1;

        /// <summary>
        /// 019-033
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorNotaFiscal1;

        /// <summary>
        /// 034-039
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissaoNota1;

        /// <summary>
        /// 040-083
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcessoNota1;

        /// <summary>
        /// 084-098
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal2;

        /// <summary>
        /// 099-113
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal3;

        /// <summary>
        /// 114-394
        /// </summary>
        [FieldFixedLength(281), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
