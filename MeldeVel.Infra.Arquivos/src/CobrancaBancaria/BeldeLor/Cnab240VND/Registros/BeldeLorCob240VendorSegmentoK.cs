/*
 * Maps one 240-character detail line, marked by segment letter "K", onto FileHelpers fields in
 * declaration order. The widths sum to 240, so any change must keep that total and the column
 * order. The first three columns (Banco, LoteDeServico, TipoDeRegistro) match the batch header
 * layout, but TipoDeRegistro defaults to "3" instead of "1". Zero-aligned fields are filled on the
 * left, so SequencialRegistroLote "7" becomes "00007". Text fields are space-filled on the right.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
	[FixedLengthRecord]
	public class BeldeLorCob240VendorSegmentoK
	{
		[FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
		public string Banco;

		[FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
		public string LoteDeServico;

		[FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
		public string TipoDeRegistro = "3";

		[FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
		public string SequencialRegistroLote;

		/// <summary>
		/// There is no FieldAlign here because the default "K" already fills the single character,
		/// so no padding happens.
		/// </summary>
		[FieldFixedLength(1)]
		public string Segmento = "K";

		[FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
		public string CodigoMovimento;

		/// <summary>
		/// Three characters wide, the same width as the reason codes such as "009" in the bank
		/// tables.
		/// </summary>
		[FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
		public string MotivoOcorrencia;

		[FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
		public string TipoInscricao;

		[FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
		public string NumeroInscricao;

		[FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
		public string NomeComprador;

		[FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
		public string EnderecoComprador;

		[FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
		public string BairroComprador;

		[FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
		public string CepComprador;

		[FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
		public string CidadeComprador;

		[FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
		public string UfComprador;

		[FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
		public string BancoDebito;

		[FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
		public string AgenciaDebito;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string DigitoAgenciaDebito;

		[FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
		public string ContaCorrenteDebito;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string DigitoContaCorrenteDebito;

		[FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
		public string DigitoAgenciaContaDebito;

		[FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
		public string NossoNumero;

		[FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
		public string RamoDeAtividade;

		[FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
		public string CodigoDoProgramaOperacional;

		[FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
		public string Mensagem;

		[FieldFixedLength(27), FieldAlign(AlignMode.Left, ' ')]
		public string UsoEmpresaBeneficiario;
	}
}
