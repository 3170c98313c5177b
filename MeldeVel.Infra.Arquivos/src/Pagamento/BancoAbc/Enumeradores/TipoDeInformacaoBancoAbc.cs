/*
 * Who validates information: values 1 and 2, no zero member.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Enumeradores
{
	public enum TipoDeInformacaoBancoAbc
	{
		EmpresaBancoNaoValida = 1,
		BancoValidaInformacao = 2
	}
}
