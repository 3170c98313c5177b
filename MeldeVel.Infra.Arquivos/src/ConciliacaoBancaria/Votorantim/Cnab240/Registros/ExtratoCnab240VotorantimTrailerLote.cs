/*
 * Maps one CNAB 240 batch trailer line of a statement file to public fields, with FileHelpers
 * reading the columns in declaration order. The line carries the bank, batch and account
 * identification, then the balance data, the record count, and the batch's total debits and
 * credits.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Votorantim.Cnab240.Registros
{
    /// <summary>
    /// ExactLength requires each line to be exactly the sum of the field widths. Here that is
    /// 3+4+1+9+1+14+20+5+1+12+1+1+34+18+18+8+18+1+1+6+18+18+28 = 240 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class ExtratoCnab240VotorantimTrailerLote
    {
        /// <summary>
        /// Numeric codes are held as strings and right-aligned with '0' padding, so any leading
        /// zeros stay as written.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteServico;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro;

        /// <summary>
        /// Filler column; any change to its width shifts every field after it.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricao;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left)]
        public string Convenio;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string DigitoAgencia;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string DigitoConta;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string DacAgenciaConta;

        /// <summary>
        /// Filler of 34 positions between the account data and the amounts.
        /// </summary>
        [FieldFixedLength(34)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos2;

        /// <summary>
        /// Amount columns are 18 characters each and are parsed by TwoDecimalsConverter into a
        /// decimal.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorBloqueadoAcima24;

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLimiteConta;

        /// <summary>
        /// Parsed as an eight-character date in day, month and four-digit year order.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataSaldo;

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorSaldo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string SituacaoSaldo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string StatusSaldo;

        /// <summary>
        /// Record count is kept as a six-character string, not a number.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QtdeRegistro;

        /// <summary>
        /// Batch total of debits, in the same 18-character format as the other amounts.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalDebito;

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalCredito;

        /// <summary>
        /// Trailing filler that brings the line to 240 characters.
        /// </summary>
        [FieldFixedLength(28)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos3;
    }
}
