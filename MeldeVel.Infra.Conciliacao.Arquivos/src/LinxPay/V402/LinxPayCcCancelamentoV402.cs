/*
 * Maps one fixed-width cancellation line onto fields filled in declaration order, 54 columns in
 * all. Both dates, at 18-25 and 26-33, are converted to DateTime while reading, so a line whose
 * dates do not match yyyyMMdd fails. The record carries no amount.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
    /// <summary>
    /// Cancellation record (CC) of a sale. Dates are yyyyMMdd.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayCcCancelamentoV402
    {
        [FieldFixedLength(2)]
        public string TipoDeRegistro;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoPv;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDoCancelamento;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDaTransacao;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;

        /// <summary>
        /// One character at column 48, kept as text.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MeioDeCaptura;

        /// <summary>
        /// The only optional field, at columns 49-54.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldOptional]
        public string SequenciaRegistro;
    }
}
