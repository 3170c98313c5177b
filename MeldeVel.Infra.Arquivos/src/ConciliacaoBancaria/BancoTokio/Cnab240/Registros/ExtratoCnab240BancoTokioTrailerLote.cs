/*
 * Maps the batch trailer line of a Tokio CNAB 240 statement. It holds bank, batch and record type,
 * then the account identity, then the blocked, limit and balance amounts with the balance date,
 * and finally the record count and the debit and credit totals. The widths add up to 240 (17 for
 * the leading control fields, 56 for the inscription and account block, 34 blank, 96 for amounts,
 * date, flags and count, 36 for the totals, and 28 blank at the end).
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoTokio.Cnab240.Registros
{
	/// <summary>
	/// No FixedMode is given, so the default exact length applies, and a line of any length other
	/// than 240 fails to parse.
	/// </summary>
	[FixedLengthRecord]
	public class ExtratoCnab240BancoTokioTrailerLote
    {
		[FieldFixedLength(3)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Banco;

		[FieldFixedLength(4)]
		[FieldAlign(AlignMode.Right, '0')]
		public string LoteServico;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string TipoRegistro;

		[FieldFixedLength(9)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Brancos;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string TipoDeInscricao;

		[FieldFixedLength(14)]
		[FieldAlign(AlignMode.Right, '0')]
		public string NumeroInscricao;

		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Convenio;

		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Agencia;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string DigitoAgencia;

		[FieldFixedLength(12)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Conta;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string DigitoConta;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string DacAgenciaConta;

		[FieldFixedLength(34)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Brancos2;

		/// <summary>
		/// This is the first of five amounts read through TwoDecimalsConverter, and each sits
		/// right-aligned and zero-padded in 18 characters.
		/// </summary>
		[FieldFixedLength(18)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal ValorBloqueadoAcima24;

		[FieldFixedLength(18)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal ValorLimiteConta;

		/// <summary>
		/// Converted from ddMMyyyy, so a value in any other form fails the conversion of the whole
		/// record.
		/// </summary>
		[FieldFixedLength(8)]
		[FieldConverter(ConverterKind.Date, "ddMMyyyy")]
		public DateTime DataSaldo;

		[FieldFixedLength(18)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal ValorSaldo;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SituacaoSaldo;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string StatusSaldo;

		/// <summary>
		/// Kept as zero-padded text rather than a number, so any arithmetic on it needs an explicit
		/// parse.
		/// </summary>
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Right, '0')]
		public string QtdeRegistro;

		[FieldFixedLength(18)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal ValorTotalDebito;

		[FieldFixedLength(18)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal ValorTotalCredito;

		[FieldFixedLength(28)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Brancos3;
		
	}
}
