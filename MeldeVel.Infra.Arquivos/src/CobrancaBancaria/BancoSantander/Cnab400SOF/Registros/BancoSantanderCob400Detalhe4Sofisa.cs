/*
 * Describes one 400-character fixed-length detail line that FileHelpers reads or writes field by
 * field in declaration order, so reordering fields changes the layout. The line carries up to
 * three invoices, each as number, value, issue date and access key, followed by filler, a file
 * sequence number and the record type.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe4Sofisa
    {
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal1;

        /// <summary>
        /// The value goes through TwoDecimalsConverter and fills 13 characters, padded with zeros
        /// on the left.
        /// </summary>
        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
        public decimal ValorNota1;

        /// <summary>
        /// Eight digits as day, month and four-digit year with no separators.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0'), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissao1;

        [FieldFixedLength(44), FieldAlign(AlignMode.Left, '0')]
        public string ChaveAcesso1;

        /// <summary>
        /// Slots 2 and 3 repeat slot 1's 80-character layout: 15 + 13 + 8 + 44.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal2;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
        public decimal ValorNota2;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0'), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissao2;

        [FieldFixedLength(44), FieldAlign(AlignMode.Left, '0')]
        public string ChaveAcesso2;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal3;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
        public decimal ValorNota3;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0'), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissao3;

        [FieldFixedLength(44), FieldAlign(AlignMode.Left, '0')]
        public string ChaveAcesso3;

        /// <summary>
        /// Filler brings the record to 400: three 80-character slots make 240, and 240 + 153 + 6 +
        /// 1 = 400.
        /// </summary>
        [FieldFixedLength(153), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// Defaults to "4", so new instances written without setting it are marked as this record
        /// type.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";
    }
}
