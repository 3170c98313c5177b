/*
 * Maps the type "4" line that ties a slip to an invoice for FileHelpers: invoice number, series,
 * issue date (written as ddMMyy), a 15-column key and the installment number.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400.Registros
{
    /// <summary>
    /// Unlike the other detail lines, this one has no sequence number column. Brancos runs from 63
    /// through 400, so 1 + 15 + 15 + 6 + 15 + 10 + 338 still makes 400.
    /// </summary>
    [FixedLengthRecord]
    public class BancoInterCob400Detalhe4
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
        public string NumeroDaNotaFiscal;

        /// <summary>
        /// 017-031
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string SerieDaNotaFiscal;

        /// <summary>
        /// 032-037
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDeEmissao;

        /// <summary>
        /// 038-052
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNotaFiscal;

        /// <summary>
        /// 053-062
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaParcela;

        /// <summary>
        /// 063-400
        /// </summary>
        [FieldFixedLength(338), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
