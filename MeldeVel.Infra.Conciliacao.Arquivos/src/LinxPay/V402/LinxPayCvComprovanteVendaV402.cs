/*
 * Maps one fixed-width sale line onto fields that FileHelpers fills in declaration order, 219
 * columns in all. Both dates are converted while reading, and the instalment count is parsed as an
 * int. Seven amounts with two implied decimals cover 95-185: four for the whole sale, then gross,
 * discount and net for the instalment. Bank data follows, then an optional sequence number.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
    /// <summary>
    /// Sale record (CV): one sale or instalment. Dates are yyyyMMdd and amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayCvComprovanteVendaV402
    {
        [FieldFixedLength(2)]
        public string TipoDeRegistro;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoPv;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeLancamento;

        /// <summary>
        /// Columns 19-26, parsed with the exact pattern yyyyMMdd; text that does not match fails
        /// the conversion.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDoLancamento;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDaTransacao;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraDaTransacao;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        /// <summary>
        /// 30 characters at 53-82, trimmed; the widest text field in the record.
        /// </summary>
        [FieldFixedLength(30)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroTerminal;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Bandeira;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Produto;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeProduto;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MeioDeCaptura;

        /// <summary>
        /// Kept as text, so the leading zero of an instalment such as 03 stays, while the count
        /// after it becomes a number.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;

        /// <summary>
        /// Parsed as an int, so 03 becomes 3; FieldAlign only applies when writing.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroParcelas;

        /// <summary>
        /// Columns 95-107; two implied decimals, so 0000000012000 reads as 120.00.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoDesconto;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaAdministracao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;

        /// <summary>
        /// Per-instalment gross, discount and net run at 147-159, 160-172 and 173-185.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoParcela;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoDescontoParcela;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoParcela;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string Conta;

        /// <summary>
        /// Optional, at columns 214-219; a line may end after the account at column 213.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldOptional]
        public string SequenciaRegistro;
    }
}
