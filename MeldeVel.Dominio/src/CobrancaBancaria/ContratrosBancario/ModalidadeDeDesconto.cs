/*
 * Lists where a boleto discount percentage comes from, with a Description text for each member.
 * Extension methods give one predicate for each member. ModalidadeDeDesconto is an empty
 * BaseParaEnumerador wrapper over the enum. Two predicates group members: EhPeloNomeDoCampo covers
 * the document header and installment cases, and EhEmPercentual is true for PercentualFixo alone.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
	public enum ModalidadeDeDescontoEnum
	{
		/// <summary>
		/// NaoDefinido is 0, so an unset or default-initialized value counts as not defined.
		/// </summary>
		[Description("Não definido")] NaoDefinido = 0,
		[Description("Percentual no parceiro")] PercentualNoParceiro = 1,
		[Description("Percentual na condição de pagamento")] PercentualNaCondicaoDePagamento = 2,
		[Description("Percentual cabeçalho do documento")] PercentualCabecalhoDoDocumento = 3,
		[Description("Percentual na parcela do documento")] PercentualNaParcelaDoDocumento = 4,
		[Description("Percentual fixo")] PercentualFixo = 5,
		[Description("Informar percentual na geração do boleto")] InformarPercentualNaGeracaoDoBoleto = 6
	}
	public class ModalidadeDeDesconto : BaseParaEnumerador<ModalidadeDeDescontoEnum>
	{
	}

	public static class ModalidadeDeDescontoExtensoes
	{
		public static bool EhNaoDefinido(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.NaoDefinido;

		public static bool EhPercentualFixo(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.PercentualFixo;

		public static bool EhPercentualNoParceiro(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.PercentualNoParceiro;

		public static bool EhPercentualNaCondicaoDePagamento(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.PercentualNaCondicaoDePagamento;

		public static bool EhPercentualCabecalhoDoDocumento(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.PercentualCabecalhoDoDocumento;

		public static bool EhPercentualNaParcelaDoDocumento(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.PercentualNaParcelaDoDocumento;

		/// <summary>
		/// Example: 3 (PercentualCabecalhoDoDocumento) or 4 (PercentualNaParcelaDoDocumento)
		/// returns true, while 6 (InformarPercentualNaGeracaoDoBoleto) returns false.
		/// </summary>
		public static bool EhPeloNomeDoCampo(this ModalidadeDeDescontoEnum modalidadeDeDesconto)
			=> EhPercentualCabecalhoDoDocumento(modalidadeDeDesconto) || EhPercentualNaParcelaDoDocumento(modalidadeDeDesconto);

		/// <summary>
		/// True only for PercentualFixo (5). PercentualNoParceiro (1) and the other percentage
		/// sources return false here.
		/// </summary>
		public static bool EhEmPercentual(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => EhPercentualFixo(modalidadeDeDesconto);

		/// <summary>
		/// True only for InformarPercentualNaGeracaoDoBoleto (6).
		/// </summary>
		public static bool EhInformarPercentualNaGeracaoDoBoleto(this ModalidadeDeDescontoEnum modalidadeDeDesconto) => modalidadeDeDesconto == ModalidadeDeDescontoEnum.InformarPercentualNaGeracaoDoBoleto;
	}
}
