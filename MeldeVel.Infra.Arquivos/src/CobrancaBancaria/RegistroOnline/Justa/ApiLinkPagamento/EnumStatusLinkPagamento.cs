/*
 * Payment link statuses; Pago is 0, so a zero or unset value reads as paid.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
	public enum EnumStatusLinkPagamento
	{
		Pago = 0,
		Pendente = 1,
		Expirado = 2,
		Cancelado = 3,
		Processando = 4,
		bloqueado = 5,
	}
}
