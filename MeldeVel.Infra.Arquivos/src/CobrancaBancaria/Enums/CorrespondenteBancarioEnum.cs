/*
 * Enumerates banks that act as correspondents of a larger bank, each member carrying a Portuguese
 * DescriptionAttribute text that code can read by reflection for display. The number at the end of
 * each member name goes with the bank named in its description, and 237, 341 and 033 each pair
 * with a single bank across the list. Every value is explicit, so declaration order does not match
 * numeric order and moving members changes nothing, while changing a number changes what any
 * stored integer maps to.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum CorrespondenteBancarioEnum
	{
		/// <summary>
		/// Zero is also default(CorrespondenteBancarioEnum), so an unset field or a zero read from
		/// storage means no correspondent.
		/// </summary>
		[Description("Nenhum")] None = 0,
		[Description("Banco SIFRA como correspondente Bradesco")] SifraBancoCorrespondente237 = 1,
		[Description("Banco FDIC como correspondente Bradesco")] FDicBancoCorrespondente237 = 2,
		[Description("Banco LS Interbank como correspondente Bradesco")] LsInterBankBancoCorrespondente237 = 3,
		[Description("Banco NA Fomento Mercantil como correspondente Bradesco")] NaFomentoBancoCorrespondente237 = 4,
		[Description("Banco Sofisa como Correspondente Bradesco")]
		SofisaBancoCorrespondente237 = 5,
		[Description("Banco Daycoval como Correspondente Bradesco")]
		DaycovalBancoCorrespondente237 = 6,
		[Description("Banco Athena como Correspondente Bradesco")]
		AthenaBancoCorrespondente237 = 7,
		[Description("Banco Pará S.A Correspondente Bradesco")]
		BanParaBancoCorrespondente237 = 8,
		[Description("Banco Paulista Correspondente Bradesco")]
		BanPaulistaBancoCorrespondente237 = 9,
		/// <summary>
		/// Value 99 sits among members numbered 1 to 19, so new members can take 20 onward without
		/// colliding with it.
		/// </summary>
		[Description("Outros Bancos Correspondente Bradesco")]
		OutrosBancoCorrespondente237 = 99,
		[Description("Banco Daycoval como Correspondente Itau")] DaycovalCorrespondente341 = 10,
		[Description("Banco ABC como Correspondente Itau")] BancoAbcCorrespondente341 = 11,
		[Description("Banco Pine como Correspondente Bradesco")]
		BancoPineCorrespondente237 = 12,
		[Description("Banco Tokio Mitisubshi como Correspondente Bradesco")]
		BancoTokioMtbCorrespondente237 = 13,
		[Description("Uniprime Cooperativa de Credito como Correspondente Bradesco")]
		BancoUniprimeCorrespondente237 = 14,
		[Description("Banco Sofisa como Correspondente Santader")]
		BancoSofisaCorrespondente033 = 15,
		[Description("Banco RNX FDIC como correspondente Bradesco")]
		BancoRnxFedicCorrespondente237 = 16,
		[Description("Banco SYVEREL como correspondente Bradesco")] BancoSyverelCorrespondente237 = 17,
		[Description("Banco Apoio Securitizadora como correspondente Bradesco")]
		BancoApoioSecuritizadoraCorrespondente237 = 18,
		[Description("Banco Quatá investimento como correspondente Bradesco")]
		BancoQuataInvestimentosCorrespondente237 = 19
	}
}
