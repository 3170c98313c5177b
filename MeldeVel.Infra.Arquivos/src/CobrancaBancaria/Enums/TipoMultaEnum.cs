/*
 * Fine kinds where zero, the default, means no fine, then fixed value or percentage.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoMultaEnum
	{
		NaoTemMulta = 0,
		ValorFixo = 1,
		Percentual = 2
	}
}
