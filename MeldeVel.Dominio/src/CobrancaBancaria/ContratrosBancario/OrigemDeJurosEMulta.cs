/*
 * Lists where interest and fine values come from, with a Description text for each member.
 * Extension methods give a predicate for each source. OrigemDeJurosEMultas is an empty
 * BaseParaEnumerador wrapper. EhPeloNomeDoCampo groups the document-header and installment
 * sources. EhPercentualDoContrato just returns EhContrato, and DecidirNaCriacaoDoBoleto tests for
 * the source left to boleto creation.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
	public enum OrigemDeJurosEMultasEnum
	{
		/// <summary>
		/// NaoDefinido is 0, so a default value reads as not defined.
		/// </summary>
		[Description("Não definido")] NaoDefinido = 0,
		[Description("No parceiro de negócio")] ParceiroDeNegocio = 1,
		[Description("Condição de pagamento")] CondicaoDePagamento = 2,
		[Description("Cabeçalho do documento")] CabecalhoDoDocumento = 3,
		[Description("Parcela do documento")] ParcelaDoDocumento =4,
		[Description("Contrato")] Contrato = 5,
		[Description("Decidir na criação do boleto")] DecidirNaCriacaoDoBoleto = 6
	}

	public class OrigemDeJurosEMultas : BaseParaEnumerador<OrigemDeJurosEMultasEnum>
	{
	}

	public static class OrigemDeJurosEMultasExtensoes
	{
		public static bool EhNaoDefinido(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.NaoDefinido;
		public static bool EhContrato(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.Contrato;
		public static bool EhNoParceiro(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.ParceiroDeNegocio;
		public static bool EhNaCondicaoDePagamento(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.CondicaoDePagamento;
		public static bool EhCampoCabecalhoDoDocumento(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.CabecalhoDoDocumento;
		/// <summary>
		/// True only for ParcelaDoDocumento (4).
		/// </summary>
		public static bool EnCampoDaParcelaDoDocumento(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.ParcelaDoDocumento;
		/// <summary>
		/// Example: 3 or 4 gives true; 5 (Contrato) and 6 (DecidirNaCriacaoDoBoleto) give false.
		/// </summary>
		public static bool EhPeloNomeDoCampo(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => EhCampoCabecalhoDoDocumento(origemDoJurosEMulta) || EnCampoDaParcelaDoDocumento(origemDoJurosEMulta);
		public static bool EhPercentualDoContrato(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => EhContrato(origemDoJurosEMulta);
		public static bool DecidirNaCriacaoDoBoleto(this OrigemDeJurosEMultasEnum origemDoJurosEMulta) => origemDoJurosEMulta == OrigemDeJurosEMultasEnum.DecidirNaCriacaoDoBoleto;
	}
}
