/*
 * Maps one detail line of the Santander Mexico statement to fields by fixed width, 451 characters
 * in all when every field is present. Field order sets each offset, so changing a width shifts
 * every later field and also moves the reader's sign check at index 72.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455.Registros
{
	using FileHelpers;
	using System;

	/// <summary>
	/// AllowLessChars lets a line shorter than the full width be read instead of rejected.
	/// </summary>
	[FixedLengthRecord(FixedMode.AllowLessChars)]
	public class ExtratoCnab455SantanderMexicoRegistro1
	{
		#region REGISTRO TIPO 1 - DETALHE

		[FieldFixedLength(16)]
		[FieldAlign(AlignMode.Right, '0')]
		public string NumeroDaConta;

		/// <summary>
		/// Kept as text, because the reader parses it itself with the ddMMyyyy pattern.
		/// </summary>
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public string DataDoMovimento;

		/// <summary>
		/// Converted with the HHmm pattern; the reader takes no value from this field.
		/// </summary>
		[FieldFixedLength(4)]
		[FieldConverter(ConverterKind.Date, "HHmm")]
		public DateTime HoraDoMovimento;

		[FieldFixedLength(4)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Filial;

		[FieldFixedLength(40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Descricao;

		/// <summary>
		/// Starts at index 72. From this one character the reader picks both the record type and
		/// the debit or credit side.
		/// </summary>
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Sinal;

		[FieldFixedLength(14)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal Quantia;

		[FieldFixedLength(14)]
		[FieldConverter(typeof(MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter))]
		[FieldAlign(AlignMode.Right, '0')]
		public decimal Saldo;

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Referencia;

		[FieldFixedLength(40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Conceito;

		[FieldFixedLength(50)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string InformacoesAdicionais;

		[FieldFixedLength(40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string NomeDoBancoParticipante;

		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ContaDoBeneficiario;

		[FieldFixedLength(40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string NomeDoBeneficiario;

		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ContaDoPedido;

		[FieldFixedLength(40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string NomeDoPedido;

		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodigoDeDevolucao;

		[FieldFixedLength(27)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string MotivoDaDevolucao;

		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string RfcReceptor;

		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string RfcOrdenante;

		[FieldFixedLength(30)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ChaveDeRastreamento;
		#endregion
	}
}
