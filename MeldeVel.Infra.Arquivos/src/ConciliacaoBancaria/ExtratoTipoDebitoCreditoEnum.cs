/*
 * Debit or credit kind of a statement line; Futuro uses 9, leaving 3 to 8 unnamed.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
	public enum ExtratoTipoDebitoCreditoEnum
	{
		NaoInformado = 0,
		Debito = 1,
		Credito = 2,
		Futuro = 9
	}
}
