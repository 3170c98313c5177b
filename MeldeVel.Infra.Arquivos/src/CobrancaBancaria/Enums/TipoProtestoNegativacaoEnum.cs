/*
 * Protest and credit-bureau listing choices with display text in DescriptionAttribute;
 * NaoProtestar is 0 and thus the default.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoProtestoNegativacaoEnum
	{
		[Description("Não protestar")]
		NaoProtestar = 0,

		[Description("Protestar")]
		Protestar = 1,

		[Description("Protestar em dias úteis")]
		ProtestarEmDiaUteis = 2,

		[Description("Negativar")]
		Negativar = 3,

		[Description("Utilizar Perfil Beneficiário")]
		UtilizarPerfilBeneficiario = 4,

		[Description("Operar Carteira Simples")]
		OperarCarteiraSimples = 5,

		[Description("Operar Carteira Caucionada")]
		OperarCarteiraCaucionada = 6,

		/// <summary>
		/// Numbering jumps from 6 to 9 here, so values 7 and 8 name no member.
		/// </summary>
		[Description("Cancelar Protesto/Negativação")]
		CancelarProtestoNegativar = 9,

		[Description("Protestar e Negativar")]
		ProtestarENegativar = 10
	}
}
