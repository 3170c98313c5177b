/*
 * Maps one Zoop financial adjustment line to fields by fixed width, in declaration order. The
 * widths add up to 207 characters per line, and lines of other lengths are accepted rather than
 * rejected.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop
{
	[FixedLengthRecord(FixedMode.AllowVariableLength)]
	public class ZoopAjustesFinanceirosV1
	{
		/// <summary>
		/// Hidden from FileHelpers, so it is never read from the line or written to it.
		/// </summary>
		[FieldHidden] public int Sequencia;

		/// <summary>
		/// Right alignment with '0' pads values with leading zeros when a record is written. The
		/// string fields keep the digits exactly as text.
		/// </summary>
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro;
        
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Nsu;
        
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public string DataLancamento;
        
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Right, '0')]
		public string HoraLancamento;
        
		/// <summary>
		/// Parsed as an integer from a single character, so only the values 0 to 9 fit, and a
		/// non-digit makes the read fail.
		/// </summary>
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public int MotivoAjuste;
		
		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodigoAutorizacao;
		
		[FieldFixedLength(19)]
		[FieldAlign(AlignMode.Right, '0')]
		public string ValorTaxas;
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SentidoTransferencia;
		
		[FieldFixedLength(19)]
		[FieldAlign(AlignMode.Right, '0')]
		public string ValorLiquidoParcela;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodigoBanco;
		
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Agencia;
		
		[FieldFixedLength(11)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Conta;
		
		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ProtocoloTransferencia;
		
		[FieldFixedLength(50)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string DescricaoLancamento;
		
		[FieldFixedLength(32)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string IdentificadorTransferencia;
	}
}
