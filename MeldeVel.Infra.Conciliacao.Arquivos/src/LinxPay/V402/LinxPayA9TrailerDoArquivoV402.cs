using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
	/// <summary>
	/// File trailer (A9), laid out as in V4.0 (14 characters); AllowVariableLength accepts longer
	/// lines.
	/// </summary>
	[FixedLengthRecord(FixedMode.AllowVariableLength)]
	public class LinxPayA9TrailerDoArquivoV402
	{
		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro;    //"A9"
													   
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string TotalRegistro;
													   
		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string SequenciaRegistro;
	}
}
