/*
 * Payment forms with explicit, sparse values from 1 to 47; casting an unlisted integer such as 6
 * gives an unnamed value, and no member is zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Enumeradores
{
	public enum EnumFormaDePagamentoBancoAbc
	{
		CreditoEmContaCorrente = 1,
		ChequePagamentoAdministrativo = 2,
		DocTed = 3,
		CartaoSalario = 4,
		CreditoEmContaPoupanca = 5,
		OpDisposicao = 10,
		PagamentoConcessionaria = 13,
		PagamentoTributosComCodigoDeBarras = 19,
		LiquidacaoTituloProprioBanco = 30,
		PagamentoDeTitulosDeOutrosBancos = 31,
		NotaFiscal = 32,
		TedOutraTitularidade = 41,
		TedMesmaTitularidade = 43,
		PixTransferencia = 45,
		PixQrCode = 47
	}
}
