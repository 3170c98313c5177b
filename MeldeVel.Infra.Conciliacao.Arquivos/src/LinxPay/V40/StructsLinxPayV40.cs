/*
 * Defines the fixed-width record classes that FileHelpers uses to parse the file header and
 * trailer of this layout version. With FixedMode.ExactLength, each line must be exactly as long as
 * the sum of its field widths: 78 characters for the header and 14 for the trailer. The order of
 * the fields in each class is the order of the columns in the line.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V40
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class LinxPayA0HeaderArquivoV40
	{
		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro;
												   
		[FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
		public string VersaoDoLayout;

		/// <summary>
		/// Parsed with the yyyyMMdd pattern, so the eight characters must form a valid
		/// year-month-day value, or FileHelpers fails on the record.
		/// </summary>
		[FieldFixedLength(8), FieldConverter(ConverterKind.Date, "yyyyMMdd")]
		public DateTime DataDoArquivo;

		/// <summary>
		/// Kept as a six-character string instead of a time, so nothing here parses or checks it.
		/// </summary>
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string HoraDeGeracaoDoArquivo;

		[FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
		public string IdDoMovimento;

		[FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
		public string NomeDaOperadora;

		[FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
		public string IdentificacaoRemetente;
		
		[FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
		public string IdentificacaoDestinatario;
		
		[FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeProcessamento;
		
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string SequenciaRegistro;
	}

	/// <summary>
	/// Fourteen characters in all: the record type, the total record count and the sequence number,
	/// each read as a string.
	/// </summary>
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class LinxPayA9TrailerDoArquivoV40
	{
		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro;    //"A9"
													   
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string TotalRegistro;
													   
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string SequenciaRegistro;
	}
}
