/*
 * Layout kinds grouped as remittance, return or both per product, numbered 1 to 14 then 90 and 99;
 * none is zero, so the default names no member.
 */
namespace MeldeVel.Infra.Arquivos.Layouts
{
	public enum EnumTipoLayoutGenerico
	{
		LayoutRemessa = 1,
		LayoutRetorno = 2,
		LayoutRemessaERetorno = 3,
		LayoutDda = 4,
		LayoutExtrato = 5,
		LayoutCobrancaRemessa = 6,
		LayoutCobrancaRetorno = 7,
		LayoutCobrancaRemessaERetorno = 8,
		LayoutCobrancaDebitoCcRemessa = 9,
		LayoutCobrancaDebitoCcRetorno = 10,
		LayoutCobrancaDebitoCcRemessaERetorno = 11,
		LayoutChequeRemessa = 12,
		LayoutChequeRetorno = 13,
		LayoutChequeRemessaERetorno = 14,
		LayoutAdminCreditoRemessaERetorno = 90,
		LayoutTodos = 99
	}
}
