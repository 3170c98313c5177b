/*
 * Maps the A0 line into ten fields, which FileHelpers reads in declaration order. At zero-based
 * positions, the record type takes 0–1, the date 8–15, the operator name 28–57 and the sequence
 * 72–77. Inserting or resizing a field shifts every later one.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
	/// <summary>
	/// Header line (A0) of the V4.02 file, laid out as in V4.0 (78 characters); AllowVariableLength
	/// accepts longer lines.
	/// </summary>
	[FixedLengthRecord(FixedMode.AllowVariableLength)]
	public class LinxPayA0HeaderArquivoV402
	{
		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro;
												   
		[FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
		public string VersaoDoLayout;

		/// <summary>
		/// A value that is not a valid yyyyMMdd date, such as all zeros, makes FileHelpers fail the
		/// whole line.
		/// </summary>
		[FieldFixedLength(8), FieldConverter(ConverterKind.Date, "yyyyMMdd")]
		public DateTime DataDoArquivo;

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
}
