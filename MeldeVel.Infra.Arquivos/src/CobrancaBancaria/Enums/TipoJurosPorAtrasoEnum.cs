/*
 * Late-interest kinds numbered 1 to 4; the zero default matches no member.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoJurosPorAtrasoEnum
	{
		ValorPorDia = 1,
		TaxaMensal = 2,
		Isento = 3,
		MoraPadrao = 4
	}
}
