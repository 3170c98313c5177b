/*
 * Lists the states a cheque can be in, with display text in DescriptionAttribute; values are
 * explicit from 0 to 9, and 0, NaoInformado, is the enum's default, so an unset status reads as
 * not informed.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum StatusDoChequeGenericoEnum
	{
		[Description("Não Informado")] NaoInformado = 0,
		[Description("Em Remessa")] EmRemessa = 1,
		[Description("Compensado")] Compensado = 2,
		[Description("Recebito")] Recebido = 3,
		[Description("Custodiado")] Custodiado = 4,
		[Description("Devolvido")] Devolvido = 5,
		[Description("Rejeitado")] Rejeitado = 6,
		[Description("Cancelado")] Cancelado = 7,
		[Description("Confirmado")] Confirmado = 8,
		[Description("Compensado Direto")] CompensadoDireto = 9,
	}
}
