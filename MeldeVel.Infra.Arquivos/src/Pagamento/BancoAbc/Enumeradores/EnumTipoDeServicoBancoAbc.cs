/*
 * Service kinds with sparse values from 3 to 30 and no zero member.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Enumeradores
{
	public enum EnumTipoDeServicoBancoAbc
	{
		BloquetoEletronico = 3,
		PagamentoFornecedor = 20,
		PagamentoDeContaETributos = 22,
		PagamentoDeSalario = 30
	}
}
