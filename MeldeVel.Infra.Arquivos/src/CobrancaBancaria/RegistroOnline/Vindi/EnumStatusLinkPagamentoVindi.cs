/*
 * Payment link statuses; zero, the default, is Pago.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi
{
	public enum EnumStatusLinkPagamentoVindi
	{
		Pago = 0,
		Pendente = 1,
		Agendado = 2,
		Cancelado = 3,
		Revisao = 4,
		Rejeitado = 5,
	}
}
