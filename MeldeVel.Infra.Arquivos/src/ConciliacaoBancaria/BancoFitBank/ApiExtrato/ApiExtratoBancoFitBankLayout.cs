/*
 * Describes one bank-statement layout: fixed identifiers, the bank code and country it applies to,
 * the layout kind, and two lookup tables keyed by transaction category code. ObterCategorias maps
 * each code to a Portuguese description, and ObterSituacaoDasCategorias maps the same codes to a
 * debit, credit or not-informed direction stored as an int. Both tables hold the same 319 keys,
 * added in the same order, so a code that resolves in one also resolves in the other. The class
 * has no fields, and every property and method builds new objects on each call, so no state is
 * shared and callers need no particular call order.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoFitBank.ApiExtrato
{
	/// <summary>
	/// Implements both ILayoutDeExtrato and Layouts.ILayoutBancario using read-only members only.
	/// The class declares no fields and no constructor, so every instance returns exactly the same
	/// values as any other, and creating several instances has no effect beyond allocation.
	/// </summary>
	public class ApiExtratoBancoFitBankLayout : ILayoutDeExtrato, Layouts.ILayoutBancario
	{
		/// <summary>
		/// A fixed identifier returned verbatim on every read. It starts with the same "450" that
		/// CodigosDeBanco lists, so if the bank code changes, this literal should be reviewed with
		/// it. Matching against it requires the exact string, including the underscores and upper
		/// case.
		/// </summary>
		public string CodigoDoLayout { get { return "450_API_EXT"; } }
		/// <summary>
		/// A human-readable label returned as a fixed literal. Unlike CodigoDoLayout it has no
		/// numeric prefix, so it should not be used where a code is expected.
		/// </summary>
		public string DescricaoDoLayout { get { return "API Extrato Banco FitBank"; } }

		/// <summary>
		/// Each read builds a new one-element list, so a caller that adds or removes items changes
		/// only its own copy, and the next read again yields just "450". The code is held as text,
		/// so comparisons are string comparisons: "0450", or 450 as a number, would not equal it.
		/// </summary>
		public List<string> CodigosDeBanco { get { return new List<string>() { "450" }; } }
		/// <summary>
		/// Follows the same pattern as CodigosDeBanco: each read returns a new single-item list
		/// holding the two-letter country code "BR", and changes to it are not seen by later reads.
		/// </summary>
		public List<string> Paises { get { return new List<string>() { "BR" }; } }

		/// <summary>
		/// Reports the layout kind as an int by passing the LayoutExtrato member of
		/// Layouts.EnumTipoLayoutGenerico through the To&lt;int&gt; extension imported from
		/// MeldeVel.Infra.Tipos.Extensoes. The number therefore depends on that member and that
		/// extension, not on anything in this class, and is recomputed on every read.
		/// </summary>
		public int TipoLayout { get { return Layouts.EnumTipoLayoutGenerico.LayoutExtrato.To<int>(); } }

		/// <summary>
		/// Returns the table from category code to description. Keys are decimal codes written as
		/// strings with no padding, so lookups must use that exact text: "7" finds "Pré-taxa para
		/// recebimento de boleto", while "07" finds nothing. The codes are not contiguous, and 29,
		/// 81 through 87, and 137 through 142 are among the missing ones. Indexing the result with
		/// such a code throws KeyNotFoundException, whereas TryGetValue returns false and leaves
		/// the caller to choose a fallback.
		/// </summary>
		public Dictionary<string, string> ObterCategorias()
		{
			// A new dictionary is built on every call with the default string comparer, which is
			// ordinal and case-sensitive. Callers may add, remove or overwrite entries without
			// affecting later calls; the cost is rebuilding all 319 entries each time.
			var obterCategorias = new Dictionary<string, string>();

			// Entries are added in ascending numeric order, and ObterSituacaoDasCategorias adds
			// the same keys in the same order. A code added here also needs an entry there, or it
			// will have a description but no direction. Dictionary.Add throws ArgumentException on
			// a repeated key, so a duplicated code would make every call to this method fail
			// before anything is returned.
			obterCategorias.Add("0", "Pagamento pré-crédito de boleto");
			obterCategorias.Add("1", "Confirmação de pagamento de boleto");
			obterCategorias.Add("2", "Compra com boleto");
			obterCategorias.Add("3", "Recibo de compra com boleto");
			obterCategorias.Add("4", "Taxa de recebimento de boleto");
			obterCategorias.Add("5", "Solicitação de resgate em conta");
			obterCategorias.Add("6", "Resgate em conta");
			obterCategorias.Add("7", "Pré-taxa para recebimento de boleto");
			obterCategorias.Add("8", "Pré-débito de taxa para recebimento de boleto");
			obterCategorias.Add("9", "Crédito manual");
			obterCategorias.Add("10", "Transferência para conta de garantia");
			obterCategorias.Add("11", "Crédito automático");
			obterCategorias.Add("12", "Restabelecimento de limite de conta de garantia");
			obterCategorias.Add("13", "Pré-taxa para transferência");
			obterCategorias.Add("14", "Taxa de transferência");
			obterCategorias.Add("15", "Estorno de crédito de boleto");
			obterCategorias.Add("16", "Estorno de débito de boleto");
			obterCategorias.Add("17", "Estorno de crédito de resgate em conta");
			obterCategorias.Add("18", "Estorno de débito de resgate em conta");
			obterCategorias.Add("19", "Débito automático");
			obterCategorias.Add("20", "Débito manual");
			// Codes 21 and 22 label the opening and closing balances rather than movements. The
			// direction table marks both as NaoInformado instead of debit or credit, so they are
			// not counted on either side.
			obterCategorias.Add("21", "Saldo inicial");
			obterCategorias.Add("22", "Saldo final");
			obterCategorias.Add("23", "Estorno de taxa de débito para resgate em conta");
			obterCategorias.Add("24", "Juros de boleto");
			obterCategorias.Add("25", "Multa de boleto");
			obterCategorias.Add("26", "Pré-crédito MoneyTransferIn");
			obterCategorias.Add("27", "Estorno de pré-crédito MoneyTransferIn");
			obterCategorias.Add("28", "Crédito MoneyTransferIn");
			// Numbering resumes at 30 after 28, and code 29 has no entry in either table. Looking
			// it up here or in the direction table finds nothing.
			obterCategorias.Add("30", "Cancelamento de BoletoOut");
			obterCategorias.Add("31", "Pré-débito de BoletoOut");
			obterCategorias.Add("32", "Cancelamento de DarfOut");
			obterCategorias.Add("33", "Pré-débito de DarfOut");
			obterCategorias.Add("34", "Pagamento a maior de boleto");
			obterCategorias.Add("35", "InternalDischargeAccount");
			obterCategorias.Add("36", "RateInternalDischargeAccount");
			obterCategorias.Add("37", "Pré-taxa para recebimento de MoneyTransferIn");
			obterCategorias.Add("38", "Cancelamento de pré-taxa para recebimento de MoneyTransferIn");
			obterCategorias.Add("39", "Taxa para recebimento de MoneyTransferIn");
			obterCategorias.Add("40", "Pré-taxa para títulos");
			obterCategorias.Add("41", "PreRateByDarfOut");
			obterCategorias.Add("42", "CancelRateBoletoOut - Cancelamento de taxa de títulos bancários");
			obterCategorias.Add("43", "CancelRateDarfOut");
			obterCategorias.Add("44", "DebitBoletoOut");
			obterCategorias.Add("45", "DebitDarfOut");
			obterCategorias.Add("46", "RateByBoletoOut");
			obterCategorias.Add("47", "Taxa de pagamento de tributo DARF");
			obterCategorias.Add("48", "RateInternalTransferFromMoneyTransferIn");
			obterCategorias.Add("49", "InternalTransferFromMoneyTransferIn");
			obterCategorias.Add("50", "Taxa de quitação de boleto");
			obterCategorias.Add("51", "Estorno de taxa de quitação para Boleto");
			obterCategorias.Add("52", "PreRateByGareOut");
			obterCategorias.Add("53", "PreDebitGareOut");
			obterCategorias.Add("54", "PreRateByGpsOut");
			obterCategorias.Add("55", "PreDebitGpsOut");
			obterCategorias.Add("56", "DebitGpsOut");
			obterCategorias.Add("57", "RateByGpsOut");
			obterCategorias.Add("58", "CancelGpsOut");
			obterCategorias.Add("59", "CancelRateGpsOut");
			obterCategorias.Add("60", "DebitGareOut");
			obterCategorias.Add("61", "RateByGareOut");
			obterCategorias.Add("62", "CancelGareOut");
			obterCategorias.Add("63", "CancelRateGareOut");
			obterCategorias.Add("64", "PreRateByFgtsOut");
			obterCategorias.Add("65", "PreDebitFgtsOut");
			obterCategorias.Add("66", "Cancelamento de taxa FGTS");
			obterCategorias.Add("67", "Cancelamento de pagamento FGTS");
			obterCategorias.Add("68", "DebitFgtsOut");
			obterCategorias.Add("69", "RateByFgtsOut");
			obterCategorias.Add("70", "CancelDarj");
			obterCategorias.Add("71", "Cancelamento de tributos DARJ");
			obterCategorias.Add("72", "PreRateByDarjOut");
			obterCategorias.Add("73", "PreDebitDarjOut");
			obterCategorias.Add("74", "DebitRateWithoutRegister");
			obterCategorias.Add("75", "DebitDarjOut");
			obterCategorias.Add("76", "RateByDarjOut");
			obterCategorias.Add("77", "Pré-taxa Envio de dinheiro conta virtual");
			obterCategorias.Add("78", "Taxa Envio de dinheiro conta virtual");
			obterCategorias.Add("79", "Pré-envio de dinheiro conta virtual");
			obterCategorias.Add("80", "Envio de dinheiro conta virtual");
			// Codes 81 to 87 are skipped, and so are 95, 96 and 99 a few lines below. Because of
			// gaps like these, the valid keys cannot be inferred from the lowest and highest codes
			// (0 and 379). Only the listed entries exist.
			obterCategorias.Add("88", "Cancelamento Envio de dinheiro conta virtual");
			obterCategorias.Add("89", "Cancelamento Taxa Envio de dinheiro conta virtual");
			obterCategorias.Add("90", "Estorno de TED");
			obterCategorias.Add("91", "Recarga de cartão pré-pago");
			obterCategorias.Add("92", "Quitação de cartão pré-pago");
			obterCategorias.Add("93", "Taxa de quitação de cartão pré-pago");
			obterCategorias.Add("94", "Taxa de recarga de cartão pré-pago");
			obterCategorias.Add("97", "Crédito MoneyTransferIn Neon");
			obterCategorias.Add("98", "Pré-transferência de saldo excedente");
			obterCategorias.Add("100", "Adiantamento");
			obterCategorias.Add("102", "Pagamento entre contas");
			obterCategorias.Add("105", "Débito pré-transferência");
			obterCategorias.Add("107", "Transferência");
			obterCategorias.Add("108", "Pré-taxa Cartão pré-pago");
			obterCategorias.Add("109", "Cancelamento de taxa Cartão pré-pago");
			obterCategorias.Add("110", "Taxa Cartão pré-pago");
			obterCategorias.Add("111", "Débito de transferência de saldo excedente");
			obterCategorias.Add("112", "Crédito de transferência de saldo excedente");
			obterCategorias.Add("113", "Vinculação de cartão pré-pago");
			// Codes 115 to 136 run without gaps and mix fees, account debits and digital
			// withdrawals. Fees here are stored as Debito in the direction table, except the
			// pre-fee entries 130, 134 and 136, which are NaoInformado.
			obterCategorias.Add("115", "Taxa de adiantamento");
			obterCategorias.Add("116", "Débito em conta");
			obterCategorias.Add("117", "Taxa de débito em conta");
			obterCategorias.Add("118", "Crédito de débito em conta");
			obterCategorias.Add("119", "Cancelamento de recarga de cartão pré-pago");
			obterCategorias.Add("120", "Cancelamento de quitação de cartão pré-pago");
			obterCategorias.Add("121", "Débito de adiantamento");
			obterCategorias.Add("122", "Cashback cobrado de quitação interna de conta");
			obterCategorias.Add("123", "Cashback recebido de quitação interna de conta");
			obterCategorias.Add("124", "Pré-saque digital");
			obterCategorias.Add("125", "Crédito de débito em conta para principal");
			obterCategorias.Add("126", "Estorno de crédito de transferência");
			obterCategorias.Add("127", "Estorno de débito de transferência");
			obterCategorias.Add("128", "Saque digital");
			obterCategorias.Add("129", "Cancelamento de saque digital");
			obterCategorias.Add("130", "Pré-taxa de saque digital");
			// Descriptions are not unique. "Taxa de saque digital" is stored under both 131 and
			// 133, and "Pré-taxa de saque digital" under both 130 and 136, and each pair has the
			// same direction. A reverse lookup from description to code therefore has more than
			// one answer, so keying on the numeric code is the only unambiguous choice.
			obterCategorias.Add("131", "Taxa de saque digital");
			obterCategorias.Add("132", "Cancelamento de taxa de saque digital");
			obterCategorias.Add("133", "Taxa de saque digital");
			obterCategorias.Add("134", "Pré-taxa de saque digital bancário");
			obterCategorias.Add("135", "Taxa de saque digital bancário");
			obterCategorias.Add("136", "Pré-taxa de saque digital");
			// Codes 137 to 142 are absent. From 147 to 168 the card entries come in adjacent
			// pairs, one debit and one credit, as the direction table shows (147 Debito, 148
			// Credito, and so on up to 167 Credito and 168 Debito).
			obterCategorias.Add("143", "Compra no cartão de débito");
			obterCategorias.Add("144", "Compra no cartão de crédito");
			obterCategorias.Add("145", "Saque no cartão de débito");
			obterCategorias.Add("146", "Saque no cartão de crédito");
			obterCategorias.Add("147", "Pré-débito de compra no cartão");
			obterCategorias.Add("148", "Pré-crédito de compra no cartão");
			obterCategorias.Add("149", "Pré-débito de taxa de compra no cartão");
			obterCategorias.Add("150", "Pré-crédito de taxa de compra no cartão");
			obterCategorias.Add("151", "Pré-débito de saque no cartão");
			obterCategorias.Add("152", "Pré-crédito de saque no cartão");
			obterCategorias.Add("153", "Pré-débito de taxa de saque no cartão");
			obterCategorias.Add("154", "Pré-crédito de taxa de saque no cartão");
			obterCategorias.Add("155", "Cancelamento de pré-débito de saque no cartão");
			obterCategorias.Add("156", "Cancelamento de pré-crédito de saque no cartão");
			obterCategorias.Add("157", "Cancelamento de pré-débito de compra no cartão");
			obterCategorias.Add("158", "Cancelamento de pré-crédito de compra no cartão");
			obterCategorias.Add("159", "Crédito de estorno de cartão");
			obterCategorias.Add("160", "Débito de estorno de cartão");
			obterCategorias.Add("161", "Pré-débito de estorno de cartão");
			obterCategorias.Add("162", "Pré-crédito de estorno de cartão");
			obterCategorias.Add("163", "Cancelamento de pré-débito de estorno de cartão");
			obterCategorias.Add("164", "Cancelamento de pré-crédito de estorno de cartão");
			obterCategorias.Add("165", "Pré-débito de taxa de estorno de cartão");
			obterCategorias.Add("166", "Pré-crédito de taxa de estorno de cartão");
			obterCategorias.Add("167", "Crédito de quitação de cartão");
			obterCategorias.Add("168", "Débito de quitação de cartão");
			// Code 171 repeats the description of 160, and 172 repeats that of 159. The direction
			// table keeps each pair consistent (160 and 171 are Debito, 159 and 172 are Credito),
			// so the two codes in a pair differ only in the number reported.
			obterCategorias.Add("171", "Débito de estorno de cartão");
			obterCategorias.Add("172", "Crédito de estorno de cartão");
			obterCategorias.Add("173", "Débito de transferência de saldo de cartão");
			obterCategorias.Add("174", "Crédito de transferência de saldo de cartão");
			obterCategorias.Add("175", "Taxa de boleto Multibanco de saída");
			obterCategorias.Add("176", "Cancelamento de taxa de boleto Multibanco de saída");
			obterCategorias.Add("177", "Taxa de transferência de dinheiro Multibanco de saída");
			obterCategorias.Add("178", "Cancelamento de taxa de transferência de dinheiro Multibanco de saída");
			obterCategorias.Add("179", "Pré-taxa de boleto Multibanco de saída");
			obterCategorias.Add("180", "Pré-taxa de transferência de dinheiro Multibanco de saída");
			obterCategorias.Add("181", "Cancelamento de taxa de saque digital bancário");
			// "Cancelamento de taxa de saque digital" here under 182 repeats the text stored under
			// 132, and both are Credito in the direction table. It is another case where one
			// description maps to several codes.
			obterCategorias.Add("182", "Cancelamento de taxa de saque digital");
			obterCategorias.Add("183", "Taxa de cancelamento de boleto");
			obterCategorias.Add("184", "Débito de diferença de boleto de saída");
			obterCategorias.Add("185", "Crédito de diferença de boleto de saída");
			obterCategorias.Add("186", "Débito de taxa de saque no cartão");
			obterCategorias.Add("187", "Crédito de taxa de saque no cartão");
			obterCategorias.Add("188", "Crédito garantido por limite");
			obterCategorias.Add("189", "Débito garantido por limite");
			obterCategorias.Add("190", "Captura de lançamento futuro");
			obterCategorias.Add("191", "Resgate de lançamento futuro");
			obterCategorias.Add("192", "Débito de lançamento futuro");
			obterCategorias.Add("193", "Crédito de lançamento futuro");
			obterCategorias.Add("194", "Pré-crédito de lançamento futuro");
			obterCategorias.Add("195", "Crédito de TED de entrada SPB");
			obterCategorias.Add("197", "Débito de taxa de solicitação de cartão");
			obterCategorias.Add("198", "Crédito de taxa de solicitação de cartão");
			obterCategorias.Add("199", "Débito de taxa de ativação de cartão");
			obterCategorias.Add("200", "Crédito de taxa de ativação de cartão");
			obterCategorias.Add("201", "Estorno de crédito SPB");
			obterCategorias.Add("202", "Estorno de débito SPB");
			obterCategorias.Add("203", "Pré-débito de recarga");
			obterCategorias.Add("204", "Pré-crédito de recarga");
			obterCategorias.Add("205", "Débito de recarga");
			obterCategorias.Add("206", "Crédito de recarga");
			obterCategorias.Add("207", "Débito de taxa de recarga");
			obterCategorias.Add("208", "Crédito de taxa de recarga");
			obterCategorias.Add("209", "Cancelamento de débito de recarga");
			obterCategorias.Add("210", "Cancelamento de crédito de recarga");
			obterCategorias.Add("211", "Pré-débito de taxa de recarga");
			obterCategorias.Add("212", "Pré-crédito de taxa de recarga");
			obterCategorias.Add("213", "Transação Multibanco SPB");
			obterCategorias.Add("214", "Transação Multibanco");
			obterCategorias.Add("215", "Pré-débito GruOut");
			obterCategorias.Add("216", "Débito GruOut");
			obterCategorias.Add("217", "Taxa GruOut");
			obterCategorias.Add("218", "Cancelamento GruOut");
			obterCategorias.Add("219", "Cancelamento de taxa GruOut");
			obterCategorias.Add("220", "Crédito por estorno de consolidação por falta de saldo");
			obterCategorias.Add("221", "Débito por estorno de consolidação por falta de saldo");
			// After 222 the numbering becomes sparse: 223, 225 to 227, 229 to 231, 233 and 236 are
			// absent. Each code in this block has to be checked on its own rather than assumed
			// from a neighbour.
			obterCategorias.Add("222", "Crédito PixIn");
			obterCategorias.Add("224", "Taxa de lançamento futuro");
			obterCategorias.Add("228", "Crédito de estorno PixOut");
			obterCategorias.Add("232", "Taxa PixOut");
			obterCategorias.Add("234", "Taxa PixIn");
			obterCategorias.Add("235", "Pré-débito de estorno PixIn");
			obterCategorias.Add("237", "Débito de estorno PixIn");
			obterCategorias.Add("238", "Crédito de estorno PixIn");
			obterCategorias.Add("239", "Taxa de estorno PixIn");
			obterCategorias.Add("242", "Pré-débito PixOut");
			obterCategorias.Add("244", "Débito PixOut");
			obterCategorias.Add("246", "Pré-taxa PixOut");
			// "Taxa PixOut" is also stored under 232. Both 232 and 247 are Debito, so either code
			// yields the same description and direction.
			obterCategorias.Add("247", "Taxa PixOut");
			obterCategorias.Add("249", "Débito de Cashback Closed Loop");
			obterCategorias.Add("250", "Crédito de Cashback Closed Loop");
			obterCategorias.Add("251", "Cancelamento de débito PixOut");
			obterCategorias.Add("252", "Cancelamento de crédito PixOut");
			obterCategorias.Add("253", "Crédito de taxa de reemissão de cartão");
			obterCategorias.Add("254", "Débito de taxa de reemissão de cartão");
			obterCategorias.Add("255", "Débito de transferência de benefício");
			obterCategorias.Add("256", "Crédito de transferência de benefício");
			obterCategorias.Add("259", "Pré-crédito de cancelamento de estorno de lançamento futuro");
			obterCategorias.Add("260", "Cancelamento de crédito de estorno PixIn");
			obterCategorias.Add("261", "Cancelamento de débito de estorno PixIn");
			obterCategorias.Add("263", "Débito de taxa de geração de ordem de pagamento");
			obterCategorias.Add("264", "Crédito de taxa de geração de ordem de pagamento");
			obterCategorias.Add("265", "Cancelamento de taxa de geração de ordem de pagamento");
			// Codes 266 to 269 describe manual entries against blocked credit or debit. As the
			// direction table shows, the leading word decides the direction: both "Crédito manual"
			// codes (266, 267) are Credito, and both "Débito manual" codes (268, 269) are Debito,
			// whichever side is blocked.
			obterCategorias.Add("266", "Crédito manual de bloqueio de crédito");
			obterCategorias.Add("267", "Crédito manual de bloqueio de débito");
			obterCategorias.Add("268", "Débito manual de bloqueio de crédito");
			obterCategorias.Add("269", "Débito manual de bloqueio de débito");
			obterCategorias.Add("270", "Débito de taxa de geração de ordem de cobrança");
			obterCategorias.Add("271", "Pré-débito de taxa de geração de ordem de cobrança");
			obterCategorias.Add("272", "Crédito de ordem de cobrança");
			obterCategorias.Add("273", "Débito de ordem de cobrança");
			obterCategorias.Add("276", "Taxa de cancelamento de ordem de cobrança");
			obterCategorias.Add("277", "Pré-crédito de pagamento de boleto com deduções");
			obterCategorias.Add("278", "Captura de ordem judicial");
			obterCategorias.Add("280", "Débito de geração de ordem de pagamento");
			obterCategorias.Add("281", "Captura de débito de lançamento futuro");
			obterCategorias.Add("282", "Pré-crédito de liquidação de envio de cartão");
			obterCategorias.Add("283", "Quitação de conta-chave");
			obterCategorias.Add("284", "Efetivação de envio de cartão");
			obterCategorias.Add("285", "Pré-débito de transferência eletrônica");
			obterCategorias.Add("286", "Débito de transferência eletrônica");
			obterCategorias.Add("287", "Pré-taxa de transferência eletrônica");
			obterCategorias.Add("288", "Taxa de transferência eletrônica");
			obterCategorias.Add("289", "Crédito de ordem judicial");
			obterCategorias.Add("290", "Débito de ordem judicial");
			obterCategorias.Add("291", "Crédito de transferência eletrônica");
			obterCategorias.Add("292", "Débito de lançamento manual de conta fechada");
			obterCategorias.Add("293", "Crédito de lançamento manual de conta fechada");
			obterCategorias.Add("298", "Débito BinSponsor");
			obterCategorias.Add("299", "Crédito BinSponsor");
			obterCategorias.Add("302", "Tarifação de serviço");
			obterCategorias.Add("303", "Cancelamento de pré-débito de taxa de saque de cartão");
			obterCategorias.Add("304", "Cancelamento de pré-crédito de taxa de saque de cartão");
			obterCategorias.Add("305", "Desbloqueio de pré-débito BinSponsor");
			obterCategorias.Add("306", "Desbloqueio de pré-crédito BinSponsor");
			obterCategorias.Add("307", "Bloqueio de recurso");
			obterCategorias.Add("308", "Desbloqueio de recurso");
			obterCategorias.Add("309", "Pagamento interno de boleto");
			obterCategorias.Add("311", "Débito de taxa SPB");
			obterCategorias.Add("312", "Taxa de ordem de cobrança");
			obterCategorias.Add("313", "Pré-crédito de boleto com valor pago a maior");
			obterCategorias.Add("314", "Boleto com valor pago a maior");
			obterCategorias.Add("315", "Taxa por liquidação de boleto de entrada");
			obterCategorias.Add("316", "Taxa de pagamento de crédito de cobrança");
			obterCategorias.Add("317", "Quitação de pagamento de cobrança em conta-chave");
			obterCategorias.Add("318", "Débito de taxa de transferência de cartão");
			obterCategorias.Add("319", "Crédito de taxa de transferência de cartão");
			obterCategorias.Add("320", "Crédito de TED de entrada SME");
			obterCategorias.Add("321", "Pré-débito de taxa de IOF de compra de cartão");
			obterCategorias.Add("322", "Cancelamento de pré-débito de taxa de IOF de compra de cartão");
			obterCategorias.Add("323", "Cancelamento de pré-crédito de taxa de IOF de compra de cartão");
			obterCategorias.Add("324", "Débito de taxa de IOF de compra de cartão");
			obterCategorias.Add("325", "Crédito de taxa de IOF de compra de cartão");
			obterCategorias.Add("326", "Cancelamento de pré-débito de transferência eletrônica");
			obterCategorias.Add("327", "Pré-taxa de cancelamento de boleto");
			obterCategorias.Add("328", "Estorno de pré-taxa de cancelamento de boleto");
			obterCategorias.Add("329", "Pré-crédito de taxa de IOF de compra de cartão");
			obterCategorias.Add("330", "Pré-débito de saque closed loop");
			obterCategorias.Add("331", "Pré-crédito de saque closed loop");
			obterCategorias.Add("332", "Desbloqueio de débito de saque closed loop");
			obterCategorias.Add("333", "Desbloqueio de crédito de saque closed loop");
			obterCategorias.Add("336", "Pré-débito de depósito de pré-autorização closed loop");
			obterCategorias.Add("337", "Pré-crédito de depósito de pré-autorização closed loop");
			obterCategorias.Add("338", "Desbloqueio de débito de depósito closed loop");
			obterCategorias.Add("339", "Desbloqueio de crédito de depósito closed loop");
			obterCategorias.Add("340", "Débito de depósito closed loop");
			obterCategorias.Add("341", "Crédito de depósito closed loop");
			obterCategorias.Add("342", "Pré-débito de pagamento conjunto");
			obterCategorias.Add("343", "Pré-crédito de pagamento conjunto");
			obterCategorias.Add("344", "Débito de pagamento conjunto");
			obterCategorias.Add("345", "Crédito de pagamento conjunto");
			obterCategorias.Add("346", "Cancelamento de débito de pagamento conjunto");
			obterCategorias.Add("347", "Cancelamento de crédito de pagamento conjunto");
			obterCategorias.Add("348", "Débito de pagamento de boleto (STR0026)");
			obterCategorias.Add("349", "Pré-débito de boleto de saída STR");
			obterCategorias.Add("350", "Débito de boleto de saída STR");
			// Codes 351 to 357 are absent, and the final block from 358 to 379 is contiguous.
			// Entries here include ordem de entrada movements and their cancellations, each paired
			// with an opposite-direction counterpart.
			obterCategorias.Add("358", "Pré-débito de ordem de entrada");
			obterCategorias.Add("359", "Pré-crédito de ordem de entrada");
			obterCategorias.Add("360", "Débito de ordem de entrada");
			obterCategorias.Add("361", "Crédito de ordem de entrada");
			obterCategorias.Add("362", "Débito desbloqueado de ordem de entrada");
			obterCategorias.Add("363", "Crédito desbloqueado de ordem de entrada");
			obterCategorias.Add("364", "Débito de cancelamento de ordem de entrada");
			obterCategorias.Add("365", "Crédito de cancelamento de ordem de entrada");
			obterCategorias.Add("366", "Débito de sincronização de ordem de entrada");
			obterCategorias.Add("367", "Pré-débito de sincronização de ordem de entrada");
			obterCategorias.Add("368", "Desbloqueio de ordem judicial");
			obterCategorias.Add("369", "Transferência por pagamento de tributos STR");
			obterCategorias.Add("370", "Transferência por pagamento de tributos TES");
			obterCategorias.Add("371", "Cancelamento de ordem judicial");
			obterCategorias.Add("372", "Pré-débito para bloqueio de divisão de boleto");
			obterCategorias.Add("373", "Taxa de Pix de entrada enviado via QR Code");
			obterCategorias.Add("374", "Pré-débito para bloqueio de divisão de Pix de entrada");
			obterCategorias.Add("375", "Débito de Pix de entrada por ordem de cobrança");
			obterCategorias.Add("376", "Crédito de Pix de entrada por ordem de cobrança");
			obterCategorias.Add("377", "Pagamento a maior de multas ou taxas adicionais");
			obterCategorias.Add("378", "Cancelamento de pré-débito de boleto");
			// This is the highest code in the table. Any category above 379 must be added here and
			// in ObterSituacaoDasCategorias, keeping both lists in the same order so the two
			// tables stay aligned.
			obterCategorias.Add("379", "Débito de conciliação de cobrança de boleto");

			// Returns the newly built dictionary without keeping a reference. Nothing outside the
			// caller sees later changes to it, and the next call starts again from the literal
			// entries above.
			return obterCategorias;
		}

		/// <summary>
		/// Returns the direction table for the same codes as ObterCategorias. Each value is the int
		/// that To&lt;int&gt; yields for one of three ExtratoTipoDebitoCreditoEnum members:
		/// Credito, Debito or NaoInformado. No other member is used here. The direction is listed
		/// per code, never computed, so the only way to learn or change a code's side is to read or
		/// edit its entry.
		/// </summary>
		public Dictionary<string, int> ObterSituacaoDasCategorias()
		{
			// Built on every call like the description table. Values are stored as int rather than
			// as the enum, so comparing a looked-up value with an ExtratoTipoDebitoCreditoEnum
			// member means converting that member the same way, through To<int>.
			var obterSituacaoDasCategorias = new Dictionary<string, int>();

			// Codes 0 and 1 (pre-credit and confirmation of a boleto payment) are both Credito,
			// while 2, a purchase with a boleto, is Debito. Adjacent codes can have opposite
			// directions.
			obterSituacaoDasCategorias.Add("0", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("1", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("2", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("3", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("4", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("5", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("6", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Pre-fee entries such as 7 here, and 13, 40, 52, 54, 64, 72 and 77 below, are
			// NaoInformado, while the related final fee (4, or 14 after 13) is Debito. Pre-debits
			// are not uniform: 8 and 31 are Debito, but 285 and 349 are NaoInformado. The
			// direction of a new "pré" code therefore cannot be guessed from its description.
			obterSituacaoDasCategorias.Add("7", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("8", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("9", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Codes 10 and 12 (transfer to a guarantee account and restoring its limit) carry no
			// direction. Code 11, an automatic credit, sits between them and is Credito.
			obterSituacaoDasCategorias.Add("10", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("11", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("12", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("13", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("14", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// Reversals take the opposite side of what they reverse. Code 15, "Estorno de crédito
			// de boleto", is Debito, and 16, the reversal of a debit, is Credito; 17 and 18 follow
			// the same rule for account redemptions.
			obterSituacaoDasCategorias.Add("15", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("16", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("17", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("18", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("19", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("20", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("21", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("22", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("23", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("24", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("25", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("26", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("27", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("28", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Cancellations also flip direction: 30 cancels the pre-debit 31 and is Credito, 32
			// against 33 is the same, and so are 58 and 59 against the Debito entries 56 and 57.
			obterSituacaoDasCategorias.Add("30", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("31", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("32", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("33", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("34", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Codes 35 to 38 are all NaoInformado, including 38, which cancels a pre-fee, so a
			// cancellation whose target has no direction has none either.
			obterSituacaoDasCategorias.Add("35", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("36", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("37", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("38", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("39", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("40", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("41", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("42", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("43", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("44", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("45", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("46", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("47", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("48", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("49", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("50", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("51", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("52", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("53", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("54", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("55", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("56", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("57", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("58", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("59", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("60", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("61", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("62", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("63", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("64", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("65", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("66", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("67", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("68", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("69", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("70", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("71", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("72", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("73", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("74", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("75", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("76", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("77", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("78", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("79", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("80", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// Codes 88 and 89 cancel the virtual-account transfer and its fee (80 and 78, both
			// Debito), and both are therefore Credito.
			obterSituacaoDasCategorias.Add("88", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("89", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Code 90 is NaoInformado even though it is a reversal, unlike 15 to 18. A reversal's
			// direction comes only from its own entry.
			obterSituacaoDasCategorias.Add("90", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("91", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("92", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("93", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("94", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("97", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("98", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("100", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Transfers between accounts, 102 and the generic 107, are NaoInformado. Code 105, a
			// pre-transfer debit, is Debito, so the codes next to it do not share its direction.
			obterSituacaoDasCategorias.Add("102", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("105", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("107", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("108", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("109", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("110", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("111", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("112", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("113", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("115", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("116", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("117", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("118", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("119", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("120", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("121", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("122", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("123", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("124", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("125", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("126", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("127", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("128", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("129", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("130", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("131", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("132", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("133", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("134", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("135", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("136", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			// Codes 143 to 146, card purchases and withdrawals on debit or credit cards, are all
			// Debito. The word "crédito" in 144 and 146 refers to the card type, not to the
			// direction of the entry.
			obterSituacaoDasCategorias.Add("143", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("144", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("145", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("146", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("147", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("148", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("149", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("150", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("151", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("152", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("153", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("154", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Cancelling a pre-debit credits money back, so 155 is Credito. Cancelling a
			// pre-credit takes it away, so 156 is Debito. The pairs 157/158 and 163/164 follow the
			// same rule.
			obterSituacaoDasCategorias.Add("155", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("156", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("157", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("158", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("159", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("160", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("161", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("162", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("163", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("164", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("165", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("166", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("167", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("168", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("171", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("172", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("173", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("174", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("175", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("176", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("177", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("178", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("179", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("180", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("181", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("182", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("183", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("184", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("185", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("186", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("187", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Codes 188 and 189, credit and debit backed by a limit, are Credito and Debito. Of
			// the future-entry codes 190 to 194, 194 (a pre-credit) is the only one without a
			// direction.
			obterSituacaoDasCategorias.Add("188", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("189", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("190", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("191", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("192", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("193", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("194", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("195", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("197", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("198", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("199", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("200", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("201", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("202", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("203", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("204", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("205", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("206", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("207", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("208", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("209", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("210", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// Codes 211 and 212 are NaoInformado despite the "débito" and "crédito" in their
			// descriptions, because they are pre-fees. Codes 213 and 214, generic transactions,
			// also have no direction.
			obterSituacaoDasCategorias.Add("211", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("212", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("213", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("214", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("215", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("216", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("217", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("218", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("219", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("220", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("221", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("222", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("224", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("228", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("232", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("234", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("235", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("237", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("238", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("239", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("242", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("244", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("246", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("247", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("249", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("250", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("251", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("252", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("253", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("254", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("255", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("256", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("259", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("260", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("261", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("263", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("264", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("265", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// This is the block whose direction follows the leading word of the description (266
			// and 267 Credito, 268 and 269 Debito), as noted in the description table.
			obterSituacaoDasCategorias.Add("266", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("267", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("268", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("269", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("270", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("271", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("272", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("273", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("276", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("277", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("278", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("280", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("281", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("282", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("283", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("284", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("285", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("286", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("287", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("288", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("289", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("290", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("291", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("292", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("293", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("298", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("299", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("302", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("303", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("304", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("305", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("306", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// Blocking funds (307) is Debito and unblocking them (308) is Credito. Judicial orders
			// follow the same rule: capture 278 and debit 290 are Debito, while credit 289,
			// unblocking 368 and cancellation 371 are Credito.
			obterSituacaoDasCategorias.Add("307", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("308", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("309", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("311", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("312", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// The overpaid-boleto entries 313 and 314 are NaoInformado, while 34 and 377, also
			// overpayments, are Credito. Similar descriptions do not imply equal directions.
			obterSituacaoDasCategorias.Add("313", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("314", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("315", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("316", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("317", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("318", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("319", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("320", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// Among the card IOF entries, the pre-debit 321 and the pre-credit 329 have no
			// direction. Cancelling the pre-debit (322) is Credito, cancelling the pre-credit
			// (323) is Debito, and the final entries 324 and 325 are Debito and Credito.
			obterSituacaoDasCategorias.Add("321", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("322", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("323", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("324", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("325", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("326", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("327", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("328", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("329", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("330", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("331", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("332", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("333", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("336", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("337", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("338", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("339", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("340", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("341", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("342", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("343", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("344", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("345", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("346", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("347", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("348", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("349", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("350", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			// In the ordem de entrada block, the pre-entries 358, 359 and 367 are NaoInformado.
			// The cancellations invert their side: 364, a debit cancellation, is Credito, and 365
			// is Debito.
			obterSituacaoDasCategorias.Add("358", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("359", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("360", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("361", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("362", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("363", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("364", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("365", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("366", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("367", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("368", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("369", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("370", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("371", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("372", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("373", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("374", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>());
			obterSituacaoDasCategorias.Add("375", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());
			obterSituacaoDasCategorias.Add("376", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("377", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			obterSituacaoDasCategorias.Add("378", ExtratoTipoDebitoCreditoEnum.Credito.To<int>());
			// This is the last entry, matching the last code in ObterCategorias. Adding a code
			// above it without a matching description entry would leave the two tables with
			// different key sets.
			obterSituacaoDasCategorias.Add("379", ExtratoTipoDebitoCreditoEnum.Debito.To<int>());

			// Returned without checking that every key also appears in ObterCategorias. The two
			// tables correspond only because both methods list the same 319 codes in the same
			// order.
			return obterSituacaoDasCategorias;
		}


	}
}
