/*
 * Maps one lot trailer line of a Caixa CNAB 240 statement onto fields by position. FileHelpers
 * reads fixed widths in declaration order, and
 * 3+4+1+9+1+14+20+5+1+12+1+1+34+18+18+8+18+1+1+6+18+18+28 adds up to 240. Reordering a field, or
 * changing any width, therefore shifts every later column. Money fields pass through
 * TwoDecimalsConverter, and DataSaldo is parsed as a date.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Caixa.Cnab240.Registros
{
	/// <summary>
	/// FixedLengthRecord without a FixedMode argument expects the exact total length, unlike the
	/// AllowLessChars catch-all record.
	/// </summary>
	[FixedLengthRecord]
	public class ExtratoCnab240CaixaTrailerLote
	{
		[FieldFixedLength(3),
		FieldAlign(AlignMode.Right, '0')]
		public string Banco;

		[FieldFixedLength(4),
		FieldAlign(AlignMode.Right, '0')]
		public string LoteServico;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Right, '0')]
		public string TipoRegistro;

		[FieldFixedLength(9),
		FieldAlign(AlignMode.Left, ' ')]
		public string Brancos;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Right, '0')]
		public string TipoDeInscricao;

		[FieldFixedLength(14),
		FieldAlign(AlignMode.Right, '0')]
		public string NumeroInscricao;

		[FieldFixedLength(20),
		FieldAlign(AlignMode.Left, ' ')]
		public string Convenio;

		[FieldFixedLength(5),
		FieldAlign(AlignMode.Right, '0')]
		public string Agencia;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Left, ' ')]
		public string DigitoAgencia;

		[FieldFixedLength(12),
		FieldAlign(AlignMode.Right, '0')]
		public string Conta;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Left, ' ')]
		public string DigitoConta;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Left, ' ')]
		public string DacAgenciaConta;

		[FieldFixedLength(34),
		FieldAlign(AlignMode.Left, ' ')]
		public string Brancos2;

		/// <summary>
		/// This and the other decimal fields rely on TwoDecimalsConverter to turn their zero-padded
		/// digits into decimals.
		/// </summary>
		[FieldFixedLength(18),
		FieldConverter(typeof(TwoDecimalsConverter)),
		FieldAlign(AlignMode.Right, '0')]
		public decimal ValorBloqueadoAcima24;

		[FieldFixedLength(18),
		FieldConverter(typeof(TwoDecimalsConverter)),
		FieldAlign(AlignMode.Right, '0')]
		public decimal ValorLimiteConta;

		/// <summary>
		/// The eight characters must form a valid ddMMyyyy date, or the line fails to convert.
		/// </summary>
		[FieldFixedLength(8),
		FieldConverter(ConverterKind.Date, "ddMMyyyy")]
		public DateTime DataSaldo;

		[FieldFixedLength(18),
		FieldConverter(typeof(TwoDecimalsConverter)),
		FieldAlign(AlignMode.Right, '0')]
		public decimal ValorSaldo;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Left, ' ')]
		public string SituacaoSaldo;

		[FieldFixedLength(1),
		FieldAlign(AlignMode.Left, ' ')]
		public string StatusSaldo;

		/// <summary>
		/// The record count stays a zero-padded string and is not parsed as a number.
		/// </summary>
		[FieldFixedLength(6),
		FieldAlign(AlignMode.Right, '0')]
		public string QtdeRegistro;

		[FieldFixedLength(18),
		FieldConverter(typeof(TwoDecimalsConverter)),
		FieldAlign(AlignMode.Right, '0')]
		public decimal ValorTotalDebito;

		[FieldFixedLength(18),
		FieldConverter(typeof(TwoDecimalsConverter)),
		FieldAlign(AlignMode.Right, '0')]
		public decimal ValorTotalCredito;

		[FieldFixedLength(28),
		FieldAlign(AlignMode.Left, ' ')]
		public string Brancos3;
	}
}
