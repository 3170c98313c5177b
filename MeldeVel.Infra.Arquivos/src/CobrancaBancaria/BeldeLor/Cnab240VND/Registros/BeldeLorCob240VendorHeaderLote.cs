/*
 * Describes one fixed-width 240-character line for FileHelpers. Each public field becomes a slice
 * of the line in declaration order, with its width set by FieldFixedLength and its padding by
 * FieldAlign, so reordering or resizing any field shifts every later column. Right-aligned '0'
 * fields are zero-filled on the left, so LoteDeServico "1" is written as "0001". Left-aligned ' '
 * fields are space-filled on the right. The fields that have initializers keep those values unless
 * a caller assigns new ones.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
	[FixedLengthRecord]
	public class BeldeLorCob240VendorHeaderLote
	{
		[FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
		public string Banco;

		[FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
		public string LoteDeServico;

		[FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro = "1";

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string TipoOperacao;

		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string TipoServico = "40";

		[FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
		public string Brancos;

		[FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
		public string LayoutLote = "012";

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string Brancos2;

		[FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
		public string TipoInscricao;

		[FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
		public string NumeroInscricao;

		[FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
		public string CodigoConvenio;

		[FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
		public string CobrancaCedente;

		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string NumeroDaCarteira;

		[FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
		public string VariacaoDaCarteira;

		[FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
		public string Brancos3;

		[FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
		public string Agencia;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string AgenciaDigito;

		[FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
		public string Conta;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string ContaDigito;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string DigitoAgenciaEConta;

		[FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
		public string NomeDaEmpresa;

		[FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
		public string NumeroRemessaRetorno;

		[FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
		public string DataGravacao;

		/// <summary>
		/// Trailing filler: these 122 characters bring the field widths to a total of exactly 240.
		/// </summary>
		[FieldFixedLength(122), FieldAlign(AlignMode.Left, ' ')]
		public string Brancos4;
	}
}
