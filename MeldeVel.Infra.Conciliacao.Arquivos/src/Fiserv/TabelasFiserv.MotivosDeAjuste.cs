/*
 * Builds the fixed catalogue of card adjustment reasons that TabelasFiserv supplies to its
 * TabelasOperadoraCartao base through the ObterMotivosDeAjuste override. Each call creates a fresh
 * list, appends 440 MotivoAjusteCartao records in source order and returns it, so nothing is
 * shared between calls and no call order is required. Every record has a three-character,
 * zero-padded Codigo, the same Operadora literal and a free-text Descricao. Codes are appended in
 * non-decreasing order with many gaps. The direction of an adjustment, an installment count or a
 * fee tier is carried only by the description text and by how neighbouring codes are grouped.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv
{
	public partial class TabelasFiserv: TabelasOperadoraCartao
	{
		#region ObterMotivosDeAjuste
		/// <summary>
		/// Returns the whole adjustment-reason catalogue as a mutable List. The list is built
		/// inside the method and not kept in a field, so a caller may sort, filter or remove items
		/// without changing what the next call returns. The cost is that every call allocates all
		/// 440 records again. The method takes no input and has no branch, so its result never
		/// depends on state and never comes back empty.
		/// </summary>
		public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
		{
			// Local accumulator. Each Add below appends to the end, so the returned order is
			// exactly the source order. The list starts at default capacity and grows as items
			// arrive, which affects allocation only and changes neither content nor order.
			var ret = new List<MotivoAjusteCartao>();
			// Each record comes from an object initializer that sets only Codigo, Operadora and
			// Descricao, so any other members of MotivoAjusteCartao keep their defaults. Codigo is
			// text, not a number, and its leading zeros are part of the value: under string
			// equality "002" matches this entry and "2" does not. Operadora is the same literal on
			// every record in this table.
			ret.Add(new MotivoAjusteCartao { Codigo = "002", Operadora = "026", Descricao = "Pgto comissão intermediação" });
			ret.Add(new MotivoAjusteCartao { Codigo = "005", Operadora = "026", Descricao = "Compra" });
			// The early codes do not form a dense range. 001, 003, 004, 010 to 013 and 015 have no
			// entry before 017, so the list is a sparse set of known codes and cannot be indexed
			// by the numeric value of Codigo.
			ret.Add(new MotivoAjusteCartao { Codigo = "006", Operadora = "026", Descricao = "Reembolso (Crédito)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "007", Operadora = "026", Descricao = "Retirada em espécie no caixa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "008", Operadora = "026", Descricao = "Transação única" });
			ret.Add(new MotivoAjusteCartao { Codigo = "009", Operadora = "026", Descricao = "Retirada em espécie no ATM" });
			ret.Add(new MotivoAjusteCartao { Codigo = "014", Operadora = "026", Descricao = "Transf fundos pelo portador" });
			ret.Add(new MotivoAjusteCartao { Codigo = "016", Operadora = "026", Descricao = "Consulta de saldo" });
			ret.Add(new MotivoAjusteCartao { Codigo = "017", Operadora = "026", Descricao = "Compra com cashback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "025", Operadora = "026", Descricao = "Renda de compras" });
			ret.Add(new MotivoAjusteCartao { Codigo = "026", Operadora = "026", Descricao = "Renda de compras" });
			ret.Add(new MotivoAjusteCartao { Codigo = "026", Operadora = "026", Descricao = "Despesas de reembolso (créd)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "027", Operadora = "026", Descricao = "Renda de retirada em espécie" });
			ret.Add(new MotivoAjusteCartao { Codigo = "028", Operadora = "026", Descricao = "Renda de transação única" });
			ret.Add(new MotivoAjusteCartao { Codigo = "029", Operadora = "026", Descricao = "Renda de saque no ATM" });
			ret.Add(new MotivoAjusteCartao { Codigo = "030", Operadora = "026", Descricao = "Depósito pelo EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "031", Operadora = "026", Descricao = "Depósito em espécie pelo EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "035", Operadora = "026", Descricao = "Pure Cashback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "040", Operadora = "026", Descricao = "Taxa por pgto em atraso" });
			ret.Add(new MotivoAjusteCartao { Codigo = "060", Operadora = "026", Descricao = "Débito do estabelecimento" });
			ret.Add(new MotivoAjusteCartao { Codigo = "065", Operadora = "026", Descricao = "Parcelamento da compra" });
			// 076 and 077 are a debit/credit pair told apart only by the last word of Descricao.
			// No record in this table sets a separate direction value, so anything that needs the
			// direction has to know the code or read the text.
			ret.Add(new MotivoAjusteCartao { Codigo = "076", Operadora = "026", Descricao = "Reclassificação GL débito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "077", Operadora = "026", Descricao = "Reclassificação GL crédito" });
			// This is the start of the purchase-by-installment-band entries: 106 covers 2 to 3
			// installments, 107 covers 4 to 6 and 108 covers 7 to 12. The 13 to 18 and 19 to 24
			// bands sit at 113 and 114, after 109 to 112. Band order and code order agree, but the
			// codes are not consecutive.
			ret.Add(new MotivoAjusteCartao { Codigo = "100", Operadora = "026", Descricao = "Bônus de bandeira crédito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "106", Operadora = "026", Descricao = "Compra com 2 a 3 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "107", Operadora = "026", Descricao = "Compra com 4 a 6 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "108", Operadora = "026", Descricao = "Compra com 7 a 12 parcelas" });
			// The description on 109 appears again on 407. Descricao is therefore not unique and
			// cannot stand in for Codigo when entries are matched or deduplicated.
			ret.Add(new MotivoAjusteCartao { Codigo = "109", Operadora = "026", Descricao = "Parcelado pelo emissor" });
			ret.Add(new MotivoAjusteCartao { Codigo = "110", Operadora = "026", Descricao = "Reemb à conta do portador" });
			ret.Add(new MotivoAjusteCartao { Codigo = "111", Operadora = "026", Descricao = "Transação de fraude - Seguro" });
			ret.Add(new MotivoAjusteCartao { Codigo = "112", Operadora = "026", Descricao = "Transação de fraude - Baixa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "113", Operadora = "026", Descricao = "Compra com 13 a 18 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "114", Operadora = "026", Descricao = "Compra com 19 a 24 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "115", Operadora = "026", Descricao = "Pagamento de Fatura" });
			// Codes 140 to 157 step through combinations of three fee prefixes, Base/Enh and
			// Cash/Pur, two codes at a time. In each pair the even code is the CR side and the odd
			// code the DR side: 146 is "IAF Charge Enh Cash CR" and 147 is its DR. 158 and 159
			// break the pattern with two unpaired-style entries, and 160 and 161 resume it with CR
			// on the even code.
			ret.Add(new MotivoAjusteCartao { Codigo = "140", Operadora = "026", Descricao = "AISA Charge Base Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "141", Operadora = "026", Descricao = "AISA Charge Base Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "142", Operadora = "026", Descricao = "AISA Charge Enh Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "143", Operadora = "026", Descricao = "AISA Charge Enh Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "144", Operadora = "026", Descricao = "IAF Charge Base Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "145", Operadora = "026", Descricao = "IAF Charge Base Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "146", Operadora = "026", Descricao = "IAF Charge Enh Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "147", Operadora = "026", Descricao = "IAF Charge Enh Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "148", Operadora = "026", Descricao = "IASF Charge Base Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "149", Operadora = "026", Descricao = "IASF Charge Base Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "150", Operadora = "026", Descricao = "IASF Charge Enh Cash CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "151", Operadora = "026", Descricao = "IASF Charge Enh Cash DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "152", Operadora = "026", Descricao = "IAF Charge Base Pur CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "153", Operadora = "026", Descricao = "IAF Charge Base Pur DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "154", Operadora = "026", Descricao = "IAF Charge Enh Pur CP CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "155", Operadora = "026", Descricao = "IAF Charge Enh Pur CP DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "156", Operadora = "026", Descricao = "IAF Charge Enh Pur CNP CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "157", Operadora = "026", Descricao = "IAF Charge Enh Pur CNP DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "158", Operadora = "026", Descricao = "Fraud On-Hold Payments" });
			ret.Add(new MotivoAjusteCartao { Codigo = "159", Operadora = "026", Descricao = "Fraud On-Hold Payment Out" });
			ret.Add(new MotivoAjusteCartao { Codigo = "160", Operadora = "026", Descricao = "INC IAF CNP Chrg Enh Pur CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "161", Operadora = "026", Descricao = "INC IAF CNP Chrg Enh Pur DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "162", Operadora = "026", Descricao = "Equipamento Não Devolvido" });
			// From here the parity flips, and the credit side usually takes the odd code: 163 is
			// credit and 164 debit, 173 CR and 174 DR, 183 CR and 184 DR. Compare 140 (CR, even)
			// with 163 (credit, odd). Parity alone cannot give direction across the whole table.
			// The marker also changes form: a leading "CR"/"DR", a trailing "CR"/"DR", or a word
			// such as Credit/Debit or Credito/Debito.
			ret.Add(new MotivoAjusteCartao { Codigo = "163", Operadora = "026", Descricao = "Credit Link Pagto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "164", Operadora = "026", Descricao = "Debit Link Pagto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "165", Operadora = "026", Descricao = "CR Link de Pagto Anti Fraude" });
			ret.Add(new MotivoAjusteCartao { Codigo = "166", Operadora = "026", Descricao = "DR Link de Pagto Anti Fraude" });
			ret.Add(new MotivoAjusteCartao { Codigo = "167", Operadora = "026", Descricao = "Pagamento de Cashback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "168", Operadora = "026", Descricao = "Ajuste Debito Cashback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "169", Operadora = "026", Descricao = "3DS Credito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "170", Operadora = "026", Descricao = "3DS Debito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "171", Operadora = "026", Descricao = "Conciliador Credito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "172", Operadora = "026", Descricao = "Conciliador Debito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "173", Operadora = "026", Descricao = "CR Credito Recebido Ant" });
			ret.Add(new MotivoAjusteCartao { Codigo = "174", Operadora = "026", Descricao = "DR Debito Pagto Maior Ant" });
			ret.Add(new MotivoAjusteCartao { Codigo = "175", Operadora = "026", Descricao = "Split Cobr. Taxa Credito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "176", Operadora = "026", Descricao = "Split Cobr. Taxa Debito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "177", Operadora = "026", Descricao = "Split Ajuste Credito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "178", Operadora = "026", Descricao = "Split Ajuste Debito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "179", Operadora = "026", Descricao = "CR Contrato Nao Liquidado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "180", Operadora = "026", Descricao = "DR Contrato Nao Liquidado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "181", Operadora = "026", Descricao = "CR Credito Ajuste Antec" });
			ret.Add(new MotivoAjusteCartao { Codigo = "182", Operadora = "026", Descricao = "DR Debito Ajuste Antec" });
			ret.Add(new MotivoAjusteCartao { Codigo = "183", Operadora = "026", Descricao = "CR Comp. Desp. Bandeira Visa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "184", Operadora = "026", Descricao = "DR Comp. Desp. Bandeira Visa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "185", Operadora = "026", Descricao = "CR Comp. Desp. Bandeira MC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "186", Operadora = "026", Descricao = "DR Comp. Desp. Bandeira MC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "187", Operadora = "026", Descricao = "CR REC CONTA CORRENTE IF" });
			ret.Add(new MotivoAjusteCartao { Codigo = "188", Operadora = "026", Descricao = "DR REC CONTA CORRENTE IF" });
			// 189 is a CR with no DR next to it. The DR with matching wording is 411, and 190 and
			// 191 have no entry. Pairing entries by adjacent codes would therefore leave 189
			// unmatched.
			ret.Add(new MotivoAjusteCartao { Codigo = "189", Operadora = "026", Descricao = "CR Duplicidade Pagto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "192", Operadora = "026", Descricao = "DR Por Debito Em Conta" });
			ret.Add(new MotivoAjusteCartao { Codigo = "193", Operadora = "026", Descricao = "Equipamento Não Devolvido DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "194", Operadora = "026", Descricao = "CR Acordo Cobrança Aluguel" });
			ret.Add(new MotivoAjusteCartao { Codigo = "195", Operadora = "026", Descricao = "DR Acordo Cobrança Aluguel" });
			ret.Add(new MotivoAjusteCartao { Codigo = "196", Operadora = "026", Descricao = "CR Cancelamento de Vendas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "197", Operadora = "026", Descricao = "DR Cancelamento de Vendas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "198", Operadora = "026", Descricao = "CR Bloqueio Antecipação CC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "199", Operadora = "026", Descricao = "DR Bloqueio Antecipação CC" });
			// 200 and 205 have identical descriptions, so only Codigo separates them. Any grouping
			// or display keyed on Descricao would merge the two.
			ret.Add(new MotivoAjusteCartao { Codigo = "200", Operadora = "026", Descricao = "Pagamento pelo portador" });
			ret.Add(new MotivoAjusteCartao { Codigo = "201", Operadora = "026", Descricao = "Pgto por débito automático" });
			ret.Add(new MotivoAjusteCartao { Codigo = "202", Operadora = "026", Descricao = "Requisição de pagamento" });
			ret.Add(new MotivoAjusteCartao { Codigo = "203", Operadora = "026", Descricao = "Pgto por transf registrada" });
			ret.Add(new MotivoAjusteCartao { Codigo = "204", Operadora = "026", Descricao = "Baixa dn" });
			ret.Add(new MotivoAjusteCartao { Codigo = "205", Operadora = "026", Descricao = "Pagamento pelo portador" });
			ret.Add(new MotivoAjusteCartao { Codigo = "206", Operadora = "026", Descricao = "Requisição pg por déb direto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "207", Operadora = "026", Descricao = "Requisição pgto em papel" });
			ret.Add(new MotivoAjusteCartao { Codigo = "208", Operadora = "026", Descricao = "Req pgto de pedido de proc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "209", Operadora = "026", Descricao = "Req pgto de pedido bancário" });
			ret.Add(new MotivoAjusteCartao { Codigo = "220", Operadora = "026", Descricao = "Storno kr. zost." });
			ret.Add(new MotivoAjusteCartao { Codigo = "221", Operadora = "026", Descricao = "Baixa 80" });
			// The codes jump within the 250 and 270 groups: 253, 256 to 269 and 272 to 278 have no
			// entry. A code in those gaps simply has no record in the returned list.
			ret.Add(new MotivoAjusteCartao { Codigo = "250", Operadora = "026", Descricao = "Pagamentos pelo EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "251", Operadora = "026", Descricao = "Antecipações manuais" });
			ret.Add(new MotivoAjusteCartao { Codigo = "252", Operadora = "026", Descricao = "Antecipações automáticas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "254", Operadora = "026", Descricao = "Taxa de crédito do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "255", Operadora = "026", Descricao = "Gratificação do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "270", Operadora = "026", Descricao = "Cobrança do Estabelecimento" });
			ret.Add(new MotivoAjusteCartao { Codigo = "271", Operadora = "026", Descricao = "Cobrança de Pagamento do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "279", Operadora = "026", Descricao = "Pagamento entre as contas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "280", Operadora = "026", Descricao = "Pagamento em espera" });
			ret.Add(new MotivoAjusteCartao { Codigo = "281", Operadora = "026", Descricao = "Pagamento regularizado esper" });
			ret.Add(new MotivoAjusteCartao { Codigo = "282", Operadora = "026", Descricao = "On-Hold Prepayments" });
			ret.Add(new MotivoAjusteCartao { Codigo = "303", Operadora = "026", Descricao = "Juros de Débito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "304", Operadora = "026", Descricao = "Juros por atraso" });
			ret.Add(new MotivoAjusteCartao { Codigo = "305", Operadora = "026", Descricao = "Juros sobre juros" });
			ret.Add(new MotivoAjusteCartao { Codigo = "311", Operadora = "026", Descricao = "Juros sobre Limite Excedido" });
			// From 312 to 399 most entries are terminal, channel and connectivity fees named after
			// a device or channel. The same device label comes back under several codes in
			// different blocks: 383, 589 and 599 all name the same 3G terminal. A device name in
			// Descricao does not pick out a single Codigo.
			ret.Add(new MotivoAjusteCartao { Codigo = "312", Operadora = "026", Descricao = "Browser POS TEF" });
			ret.Add(new MotivoAjusteCartao { Codigo = "335", Operadora = "026", Descricao = "APOS Sitef" });
			ret.Add(new MotivoAjusteCartao { Codigo = "336", Operadora = "026", Descricao = "Loterica TEF" });
			ret.Add(new MotivoAjusteCartao { Codigo = "350", Operadora = "026", Descricao = "CR Debito em conta" });
			ret.Add(new MotivoAjusteCartao { Codigo = "352", Operadora = "026", Descricao = "Taxa Mobile" });
			ret.Add(new MotivoAjusteCartao { Codigo = "353", Operadora = "026", Descricao = "Clover Mobile Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "354", Operadora = "026", Descricao = "Clover Mini Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "355", Operadora = "026", Descricao = "eCommerce SE Conecta" });
			ret.Add(new MotivoAjusteCartao { Codigo = "356", Operadora = "026", Descricao = "E-Comm IPG Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "357", Operadora = "026", Descricao = "POGO Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "360", Operadora = "026", Descricao = "Juros débito não realizado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "361", Operadora = "026", Descricao = "Juros devido não realizado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "362", Operadora = "026", Descricao = "Juro sobre juro não realizado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "367", Operadora = "026", Descricao = "POS Auto Credenc Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "374", Operadora = "026", Descricao = "QRCode Virtual" });
			ret.Add(new MotivoAjusteCartao { Codigo = "378", Operadora = "026", Descricao = "POS TEF Terc_Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "383", Operadora = "026", Descricao = "POS Link2500 3G" });
			ret.Add(new MotivoAjusteCartao { Codigo = "384", Operadora = "026", Descricao = "Rental POS 2G Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "385", Operadora = "026", Descricao = "Rental POS 3G Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "386", Operadora = "026", Descricao = "Taxa POS do Futuro" });
			ret.Add(new MotivoAjusteCartao { Codigo = "387", Operadora = "026", Descricao = "POS Conveniência" });
			ret.Add(new MotivoAjusteCartao { Codigo = "388", Operadora = "026", Descricao = "POS Decreto RS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "389", Operadora = "026", Descricao = "Feiras/Eventos_Move" });
			ret.Add(new MotivoAjusteCartao { Codigo = "390", Operadora = "026", Descricao = "Feiras/Eventos_Link" });
			ret.Add(new MotivoAjusteCartao { Codigo = "391", Operadora = "026", Descricao = "App Hardwareless" });
			ret.Add(new MotivoAjusteCartao { Codigo = "392", Operadora = "026", Descricao = "POS Move5000 NCom Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "394", Operadora = "026", Descricao = "POS MOBY6500 Aluguel" });
			ret.Add(new MotivoAjusteCartao { Codigo = "395", Operadora = "026", Descricao = "POS MOBY6500 Tarifa Venda" });
			ret.Add(new MotivoAjusteCartao { Codigo = "396", Operadora = "026", Descricao = "Pos Link2500 2G Ncom Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "397", Operadora = "026", Descricao = "Move 5000 Mega Pop Credicard Comodato" });
			ret.Add(new MotivoAjusteCartao { Codigo = "398", Operadora = "026", Descricao = "Link 2500 2G Pop Credicard Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "399", Operadora = "026", Descricao = "Link de Pagamento" });
			// The installment fee codes do not run in band order. 406 is the 2 to 3 band, 400 is 4
			// to 6, 403 is 7 to 12, 404 is 13 to 18 and 405 is 19 to 24. Relating a purchase band
			// to its fee takes an explicit mapping. For example, a 4 to 6 purchase (107)
			// corresponds by band to fee 400, not to 407, which is the issuer-financed entry.
			ret.Add(new MotivoAjusteCartao { Codigo = "400", Operadora = "026", Descricao = "Taxa de parcelamento (4 a 6)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "401", Operadora = "026", Descricao = "Parcelamento pelo est" });
			ret.Add(new MotivoAjusteCartao { Codigo = "402", Operadora = "026", Descricao = "Taxa fidelidade" });
			ret.Add(new MotivoAjusteCartao { Codigo = "403", Operadora = "026", Descricao = "Taxa parcelamento (7 a 12)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "404", Operadora = "026", Descricao = "Taxa parcelamento (13 a 18)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "405", Operadora = "026", Descricao = "Taxa parcelamento (19 a 24)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "406", Operadora = "026", Descricao = "Taxa de parcelamento (2 a 3)" });
			ret.Add(new MotivoAjusteCartao { Codigo = "407", Operadora = "026", Descricao = "Parcelado pelo emissor" });
			// From 408 to 458 most entries are CR/DR pairs on consecutive codes, but the side that
			// comes first varies. 414/415 and 416/417 are CR then DR, while 427 is DR and 428 is
			// CR. 441 and 442 describe the same settlement between merchants, one worded in
			// Portuguese with CR and the other in English with DR, so their texts share no common
			// stem to match on.
			ret.Add(new MotivoAjusteCartao { Codigo = "408", Operadora = "026", Descricao = "Loss Operational" });
			ret.Add(new MotivoAjusteCartao { Codigo = "409", Operadora = "026", Descricao = "Debit ReStatement" });
			ret.Add(new MotivoAjusteCartao { Codigo = "410", Operadora = "026", Descricao = "Loss System Issue" });
			ret.Add(new MotivoAjusteCartao { Codigo = "411", Operadora = "026", Descricao = "DR Duplicidade Pagto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "412", Operadora = "026", Descricao = "Credit MDR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "413", Operadora = "026", Descricao = "Debit MDR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "414", Operadora = "026", Descricao = "CR Trans. nao Processada" });
			ret.Add(new MotivoAjusteCartao { Codigo = "415", Operadora = "026", Descricao = "DR Trans. nao Processada" });
			ret.Add(new MotivoAjusteCartao { Codigo = "416", Operadora = "026", Descricao = "CR Boleto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "417", Operadora = "026", Descricao = "DR Boleto" });
			ret.Add(new MotivoAjusteCartao { Codigo = "418", Operadora = "026", Descricao = "Correcao Monetaria" });
			ret.Add(new MotivoAjusteCartao { Codigo = "419", Operadora = "026", Descricao = "DR Cancelamento Maestro" });
			ret.Add(new MotivoAjusteCartao { Codigo = "420", Operadora = "026", Descricao = "Credit POS Rental" });
			ret.Add(new MotivoAjusteCartao { Codigo = "421", Operadora = "026", Descricao = "Debit POS Rental" });
			ret.Add(new MotivoAjusteCartao { Codigo = "422", Operadora = "026", Descricao = "CR EKKO" });
			ret.Add(new MotivoAjusteCartao { Codigo = "423", Operadora = "026", Descricao = "DR EKKO" });
			ret.Add(new MotivoAjusteCartao { Codigo = "424", Operadora = "026", Descricao = "Cancelamento Indevido" });
			ret.Add(new MotivoAjusteCartao { Codigo = "425", Operadora = "026", Descricao = "Debit Registration Rate" });
			ret.Add(new MotivoAjusteCartao { Codigo = "426", Operadora = "026", Descricao = "Estorno Taxa Antecipacao" });
			ret.Add(new MotivoAjusteCartao { Codigo = "427", Operadora = "026", Descricao = "DR Retencao Judicial" });
			ret.Add(new MotivoAjusteCartao { Codigo = "428", Operadora = "026", Descricao = "CR Retencao Judicial" });
			ret.Add(new MotivoAjusteCartao { Codigo = "429", Operadora = "026", Descricao = "Debit Merchant Incentive" });
			ret.Add(new MotivoAjusteCartao { Codigo = "430", Operadora = "026", Descricao = "Ajuste CFL" });
			ret.Add(new MotivoAjusteCartao { Codigo = "431", Operadora = "026", Descricao = "Debit Reversal Rental" });
			ret.Add(new MotivoAjusteCartao { Codigo = "432", Operadora = "026", Descricao = "Trx Cancellation Review" });
			ret.Add(new MotivoAjusteCartao { Codigo = "433", Operadora = "026", Descricao = "CR PF/PJ" });
			ret.Add(new MotivoAjusteCartao { Codigo = "434", Operadora = "026", Descricao = "DR PF/PJ" });
			ret.Add(new MotivoAjusteCartao { Codigo = "435", Operadora = "026", Descricao = "CR Instal. Indevida POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "436", Operadora = "026", Descricao = "DR Instal. Indevida POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "437", Operadora = "026", Descricao = "CR Pagto Rejeitado Proc. OK" });
			ret.Add(new MotivoAjusteCartao { Codigo = "438", Operadora = "026", Descricao = "DR Pgto OK Proc Rejeitado" });
			ret.Add(new MotivoAjusteCartao { Codigo = "439", Operadora = "026", Descricao = "CR Ouvidoria" });
			ret.Add(new MotivoAjusteCartao { Codigo = "440", Operadora = "026", Descricao = "DR Ouvidoria" });
			ret.Add(new MotivoAjusteCartao { Codigo = "441", Operadora = "026", Descricao = "CR Liquid. entre Estab." });
			ret.Add(new MotivoAjusteCartao { Codigo = "442", Operadora = "026", Descricao = "DR Settl Paymt betw Merch" });
			ret.Add(new MotivoAjusteCartao { Codigo = "443", Operadora = "026", Descricao = "CR Rejeicao Captura" });
			ret.Add(new MotivoAjusteCartao { Codigo = "444", Operadora = "026", Descricao = "DR Rejeicao Captura" });
			ret.Add(new MotivoAjusteCartao { Codigo = "445", Operadora = "026", Descricao = "CR Royalties/Taxas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "446", Operadora = "026", Descricao = "DR Royalties/Taxas" });
			// 447 is a CR with no DR partner. The next pair starts at 448 (CR) and 449 (DR).
			// Pairing by position from 447 onward would shift every following pair by one.
			ret.Add(new MotivoAjusteCartao { Codigo = "447", Operadora = "026", Descricao = "CR Devol. Antecipacao" });
			ret.Add(new MotivoAjusteCartao { Codigo = "448", Operadora = "026", Descricao = "CR Chargeback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "449", Operadora = "026", Descricao = "DR Chargeback" });
			ret.Add(new MotivoAjusteCartao { Codigo = "450", Operadora = "026", Descricao = "Ajuste CFL - Exceção" });
			ret.Add(new MotivoAjusteCartao { Codigo = "451", Operadora = "026", Descricao = "WhatsApp Pay" });
			ret.Add(new MotivoAjusteCartao { Codigo = "452", Operadora = "026", Descricao = "MP 15 - Gertec" });
			ret.Add(new MotivoAjusteCartao { Codigo = "453", Operadora = "026", Descricao = "MP 35 - Gertec" });
			ret.Add(new MotivoAjusteCartao { Codigo = "454", Operadora = "026", Descricao = "POS Link2500 4G" });
			ret.Add(new MotivoAjusteCartao { Codigo = "455", Operadora = "026", Descricao = "CR Negociacao Comercial" });
			ret.Add(new MotivoAjusteCartao { Codigo = "456", Operadora = "026", Descricao = "DR Negociacao Comercial" });
			ret.Add(new MotivoAjusteCartao { Codigo = "457", Operadora = "026", Descricao = "CR Provisão Baixa Débito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "458", Operadora = "026", Descricao = "DR Provisão Baixa Débito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "460", Operadora = "026", Descricao = "Excl pg por port não realiza" });
			// Codes 461 to 472 encode the installment count of a purchase. For n from 2 to 12 the
			// code is 459 + n, so 5 installments is 464 and 12 is 471. 472 covers more than 12.
			// The count in the description is zero-padded to two digits.
			ret.Add(new MotivoAjusteCartao { Codigo = "461", Operadora = "026", Descricao = "Compra com 02 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "462", Operadora = "026", Descricao = "Compra com 03 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "463", Operadora = "026", Descricao = "Compra com 04 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "464", Operadora = "026", Descricao = "Compra com 05 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "465", Operadora = "026", Descricao = "Compra com 06 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "466", Operadora = "026", Descricao = "Compra com 07 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "467", Operadora = "026", Descricao = "Compra com 08 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "468", Operadora = "026", Descricao = "Compra com 09 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "469", Operadora = "026", Descricao = "Compra com 10 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "470", Operadora = "026", Descricao = "Compra com 11 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "471", Operadora = "026", Descricao = "Compra com 12 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "472", Operadora = "026", Descricao = "Compra com >12 parcelas" });
			// Same layout shifted by 12 for issuer-financed installments. For n from 2 to 12 the
			// code is 471 + n, so 7 installments is 478, and 484 covers more than 12.
			ret.Add(new MotivoAjusteCartao { Codigo = "473", Operadora = "026", Descricao = "Parcelado Emissor-02 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "474", Operadora = "026", Descricao = "Parcelado Emissor-03 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "475", Operadora = "026", Descricao = "Parcelado Emissor-04 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "476", Operadora = "026", Descricao = "Parcelado Emissor-05 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "477", Operadora = "026", Descricao = "Parcelado Emissor-06 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "478", Operadora = "026", Descricao = "Parcelado Emissor-07 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "479", Operadora = "026", Descricao = "Parcelado Emissor-08 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "480", Operadora = "026", Descricao = "Parcelado Emissor-09 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "481", Operadora = "026", Descricao = "Parcelado Emissor-10 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "482", Operadora = "026", Descricao = "Parcelado Emissor-11 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "483", Operadora = "026", Descricao = "Parcelado Emissor-12 parc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "484", Operadora = "026", Descricao = "Parcelado Emissor >12 parc" });
			// Shifted by 12 again for store-credit installments. For n from 2 to 12 the code is
			// 483 + n, so 10 installments is 493, and 496 covers more than 12. Each of the three
			// series has 12 codes, so 461 through 496 form one contiguous block.
			ret.Add(new MotivoAjusteCartao { Codigo = "485", Operadora = "026", Descricao = "Crediario 02 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "486", Operadora = "026", Descricao = "Crediario 03 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "487", Operadora = "026", Descricao = "Crediario 04 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "488", Operadora = "026", Descricao = "Crediario 05 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "489", Operadora = "026", Descricao = "Crediario 06 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "490", Operadora = "026", Descricao = "Crediario 07 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "491", Operadora = "026", Descricao = "Crediario 08 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "492", Operadora = "026", Descricao = "Crediario 09 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "493", Operadora = "026", Descricao = "Crediario 10 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "494", Operadora = "026", Descricao = "Crediario 11 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "495", Operadora = "026", Descricao = "Crediario 12 parcelas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "496", Operadora = "026", Descricao = "Crediario > 12 parcelas" });
			// 500 to 502 are the Dr side and 503 to 505 the Cr side of the same three fees, in the
			// same order. Each Cr code is its Dr code plus 3, so 501 pairs with 504. The wording
			// is not identical either: 500 writes "Process" and 503 writes "process", so an exact
			// text match on the stem fails unless case is ignored.
			ret.Add(new MotivoAjusteCartao { Codigo = "500", Operadora = "026", Descricao = "Transaction Process fee Dr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "501", Operadora = "026", Descricao = "Operational Standards fee Dr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "502", Operadora = "026", Descricao = "Cash Disbrsmnt Royalties Dr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "503", Operadora = "026", Descricao = "Transaction process fee Cr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "504", Operadora = "026", Descricao = "Operational Standards fee Cr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "505", Operadora = "026", Descricao = "Cash Disbrsmnt Royalties Cr" });
			ret.Add(new MotivoAjusteCartao { Codigo = "506", Operadora = "026", Descricao = "POS-TEF Whitelabel" });
			ret.Add(new MotivoAjusteCartao { Codigo = "507", Operadora = "026", Descricao = "POS Movel Teclado Vi" });
			// 508 is the CR side of a withdrawal commission whose DR side is 555. The two codes
			// are far apart and use underscores, unlike the spaced CR/DR prefixes elsewhere.
			ret.Add(new MotivoAjusteCartao { Codigo = "508", Operadora = "026", Descricao = "CR_Comissao_Saque" });
			ret.Add(new MotivoAjusteCartao { Codigo = "509", Operadora = "026", Descricao = "Taxa do pacote de serviços" });
			ret.Add(new MotivoAjusteCartao { Codigo = "510", Operadora = "026", Descricao = "Taxa Ethernet POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "511", Operadora = "026", Descricao = "Taxa móvel GPRS POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "512", Operadora = "026", Descricao = "Taxa desktop POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "513", Operadora = "026", Descricao = "Taxa eth/desktop POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "514", Operadora = "026", Descricao = "Tx dktop/discada/ethGPRS POS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "515", Operadora = "026", Descricao = "Taxa PINPAD" });
			ret.Add(new MotivoAjusteCartao { Codigo = "516", Operadora = "026", Descricao = "Taxa TEF discada" });
			ret.Add(new MotivoAjusteCartao { Codigo = "517", Operadora = "026", Descricao = "Taxa de arquivo em lote" });
			// POS maintenance fees by response time sit on codes that do not follow the hours: 518
			// is 2 hours, 519 is 4, 546 is 8, 521 is 24, 522 is 48 and 523 is 72. Sorting these by
			// code does not sort them by hours. 520, between them, is an unrelated fee entry.
			ret.Add(new MotivoAjusteCartao { Codigo = "518", Operadora = "026", Descricao = "Taxa manutenção POS 2 horas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "519", Operadora = "026", Descricao = "Taxa manutenção POS 4 horas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "520", Operadora = "026", Descricao = "Cobrança de taxas Débito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "521", Operadora = "026", Descricao = "Taxa manutenção POS 24 horas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "522", Operadora = "026", Descricao = "Taxa manutenção POS 48 horas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "523", Operadora = "026", Descricao = "Taxa manutenção POS 72 horas" });
			// 524 to 526, 531 to 533, 540 to 542 and 543 to 545 are each a three-level tier. The
			// level equals the code minus the first code of its block, plus 1, so 532 is level 2
			// and 545 is level 3.
			ret.Add(new MotivoAjusteCartao { Codigo = "524", Operadora = "026", Descricao = "Tx atenção especial Nível 1" });
			ret.Add(new MotivoAjusteCartao { Codigo = "525", Operadora = "026", Descricao = "Tx atenção especial Nível 2" });
			ret.Add(new MotivoAjusteCartao { Codigo = "526", Operadora = "026", Descricao = "Tx atenção especial Nível 3" });
			// Statement fees form a grid by channel and frequency. The daily fees are 527 to 530,
			// in channel order printed, email, EDI and EDI reconciliation. Weekly, monthly and
			// bimonthly fees sit at 650 to 661, one triplet per channel in the same channel order.
			// So code = 650 + 3 × channel + frequency, with channel 0 to 3 and frequency 0 to 2.
			// EDI (channel 2) monthly (frequency 1) gives 650 + 6 + 1 = 657.
			ret.Add(new MotivoAjusteCartao { Codigo = "527", Operadora = "026", Descricao = "Printed Statement Daily Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "528", Operadora = "026", Descricao = "Email Statement Daily Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "529", Operadora = "026", Descricao = "EDI Statement Daily Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "530", Operadora = "026", Descricao = "EDI Recon. State. Daily Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "531", Operadora = "026", Descricao = "Taxa cadeia forn Nível 1" });
			ret.Add(new MotivoAjusteCartao { Codigo = "532", Operadora = "026", Descricao = "Taxa cadeia forn Nível 2" });
			ret.Add(new MotivoAjusteCartao { Codigo = "533", Operadora = "026", Descricao = "Taxa cadeia forn Nível 3" });
			ret.Add(new MotivoAjusteCartao { Codigo = "534", Operadora = "026", Descricao = "Taxa Desktop GPRS POS" });
			// E-commerce gateway tiers: tier 1 is 535 and tiers 2 to 5 are 560 to 563. For tiers 2
			// to 5 the code is 558 + tier, so tier 3 is 561. Tier 1 does not fit that formula.
			ret.Add(new MotivoAjusteCartao { Codigo = "535", Operadora = "026", Descricao = "Taxa de E-Commerce Gateway 1" });
			// 536 (DR) and 538 (CR) describe the same top-up operation, with the unrelated 537
			// between them. This is another pair that does not sit on consecutive codes.
			ret.Add(new MotivoAjusteCartao { Codigo = "536", Operadora = "026", Descricao = "DR Recarga Celular" });
			ret.Add(new MotivoAjusteCartao { Codigo = "537", Operadora = "026", Descricao = "Taxa de associação" });
			ret.Add(new MotivoAjusteCartao { Codigo = "538", Operadora = "026", Descricao = "CR Recarga Celular" });
			ret.Add(new MotivoAjusteCartao { Codigo = "539", Operadora = "026", Descricao = "CR Recuperação de Perdas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "540", Operadora = "026", Descricao = "Abat por vol vendas nível 1" });
			ret.Add(new MotivoAjusteCartao { Codigo = "541", Operadora = "026", Descricao = "Abat por vol vendas nível 2" });
			ret.Add(new MotivoAjusteCartao { Codigo = "542", Operadora = "026", Descricao = "Abat por vol vendas nível 3" });
			ret.Add(new MotivoAjusteCartao { Codigo = "543", Operadora = "026", Descricao = "Abatimento de POS nível 1" });
			ret.Add(new MotivoAjusteCartao { Codigo = "544", Operadora = "026", Descricao = "Abatimento de POS nível 2" });
			ret.Add(new MotivoAjusteCartao { Codigo = "545", Operadora = "026", Descricao = "Abatimento de POS nível 3" });
			ret.Add(new MotivoAjusteCartao { Codigo = "546", Operadora = "026", Descricao = "Taxa manutenção POS 8 horas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "547", Operadora = "026", Descricao = "GL summary dummy trn" });
			// 548 and 554 are the DR and CR of the terminal provision. The month-labelled DR
			// provisions at 549 to 553 have CR entries with matching labels at 556, 557, 570 and
			// 586, and not every DR label has a CR entry here. Pairing provision entries means
			// comparing the label text after the DR_/CR_ prefix, because their codes follow no
			// offset.
			ret.Add(new MotivoAjusteCartao { Codigo = "548", Operadora = "026", Descricao = "DR_Provisao_Dev_Terminal" });
			ret.Add(new MotivoAjusteCartao { Codigo = "549", Operadora = "026", Descricao = "DR_Provisao_Aluguel_Out 23" });
			ret.Add(new MotivoAjusteCartao { Codigo = "550", Operadora = "026", Descricao = "DR_Provisao_Aluguel_Nov 23" });
			ret.Add(new MotivoAjusteCartao { Codigo = "551", Operadora = "026", Descricao = "DR_Provisao_Aluguel_Dez 23" });
			ret.Add(new MotivoAjusteCartao { Codigo = "552", Operadora = "026", Descricao = "DR_Provisao_Aluguel_Jan 24" });
			ret.Add(new MotivoAjusteCartao { Codigo = "553", Operadora = "026", Descricao = "DR_Provisao_Aluguel_Fev 24" });
			ret.Add(new MotivoAjusteCartao { Codigo = "554", Operadora = "026", Descricao = "CR_Provisao_Dev_Terminal" });
			ret.Add(new MotivoAjusteCartao { Codigo = "555", Operadora = "026", Descricao = "DR_Comissao_Saque" });
			ret.Add(new MotivoAjusteCartao { Codigo = "556", Operadora = "026", Descricao = "CR_Provisao_Aluguel_Nov 23" });
			ret.Add(new MotivoAjusteCartao { Codigo = "557", Operadora = "026", Descricao = "CR_Provisao_Aluguel_Dez 23" });
			ret.Add(new MotivoAjusteCartao { Codigo = "558", Operadora = "026", Descricao = "Taxa dedicada TEF" });
			ret.Add(new MotivoAjusteCartao { Codigo = "559", Operadora = "026", Descricao = "Taxa de IP TEF" });
			ret.Add(new MotivoAjusteCartao { Codigo = "560", Operadora = "026", Descricao = "Taxa de E-Commerce Gateway 2" });
			ret.Add(new MotivoAjusteCartao { Codigo = "561", Operadora = "026", Descricao = "Taxa de E-Commerce Gateway 3" });
			ret.Add(new MotivoAjusteCartao { Codigo = "562", Operadora = "026", Descricao = "Taxa de E-Commerce Gateway 4" });
			ret.Add(new MotivoAjusteCartao { Codigo = "563", Operadora = "026", Descricao = "Taxa de E-Commerce Gateway 5" });
			ret.Add(new MotivoAjusteCartao { Codigo = "564", Operadora = "026", Descricao = "Taxa e-com de subadquirente" });
			ret.Add(new MotivoAjusteCartao { Codigo = "565", Operadora = "026", Descricao = "Taxa e-comm solução própria" });
			ret.Add(new MotivoAjusteCartao { Codigo = "566", Operadora = "026", Descricao = "Taxa POS Wifi" });
			ret.Add(new MotivoAjusteCartao { Codigo = "567", Operadora = "026", Descricao = "Taxa POS Wifi GPRS" });
			ret.Add(new MotivoAjusteCartao { Codigo = "568", Operadora = "026", Descricao = "Taxa POS Virtual" });
			ret.Add(new MotivoAjusteCartao { Codigo = "569", Operadora = "026", Descricao = "Taxa POS Auto Credenc" });
			ret.Add(new MotivoAjusteCartao { Codigo = "570", Operadora = "026", Descricao = "CR_Provisao_Aluguel_Jan 24" });
			// Per-brand assessment fees and refunds. 576 to 579 are fees whose refunds are at 581
			// to 584 in the same brand order (fee code + 5). The fifth fee, 580, has its refund at
			// 590. The 571 to 574 group has refunds at 591 to 594 (fee code + 20). 575 has no
			// refund entry, and 595 and 596 add chargeback variants of the tax and its refund.
			ret.Add(new MotivoAjusteCartao { Codigo = "571", Operadora = "026", Descricao = "ELO Assessment Fee 0001" });
			ret.Add(new MotivoAjusteCartao { Codigo = "572", Operadora = "026", Descricao = "ELO Assessment Fee 0002" });
			ret.Add(new MotivoAjusteCartao { Codigo = "573", Operadora = "026", Descricao = "ELO Assessment Fee 0003" });
			ret.Add(new MotivoAjusteCartao { Codigo = "574", Operadora = "026", Descricao = "ELO Assessment Tax" });
			ret.Add(new MotivoAjusteCartao { Codigo = "575", Operadora = "026", Descricao = "ELO Assessment Tax Debito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "576", Operadora = "026", Descricao = "Assessment Fee - Visa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "577", Operadora = "026", Descricao = "Assessment Fee - MasterCard" });
			ret.Add(new MotivoAjusteCartao { Codigo = "578", Operadora = "026", Descricao = "Assessment Fee - CABAL" });
			ret.Add(new MotivoAjusteCartao { Codigo = "579", Operadora = "026", Descricao = "Assessment Fee - AMEX" });
			ret.Add(new MotivoAjusteCartao { Codigo = "580", Operadora = "026", Descricao = "Assessment Fee - Hipercard" });
			ret.Add(new MotivoAjusteCartao { Codigo = "581", Operadora = "026", Descricao = "Assessment Fee Refund - Visa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "582", Operadora = "026", Descricao = "Assessment Fee Refund - MC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "583", Operadora = "026", Descricao = "Assessment Fee Refund - CABAL" });
			ret.Add(new MotivoAjusteCartao { Codigo = "584", Operadora = "026", Descricao = "Assessment Fee Refund - AMEX" });
			ret.Add(new MotivoAjusteCartao { Codigo = "585", Operadora = "026", Descricao = "POS MP5 Taxa" });
			ret.Add(new MotivoAjusteCartao { Codigo = "586", Operadora = "026", Descricao = "CR_Provisao_Aluguel_Fev 24" });
			ret.Add(new MotivoAjusteCartao { Codigo = "587", Operadora = "026", Descricao = "POS Move5000 Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "588", Operadora = "026", Descricao = "POS Link2500 2G Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "589", Operadora = "026", Descricao = "POS Link2500 3G Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "590", Operadora = "026", Descricao = "Assessment Fee Refund -Hiper" });
			ret.Add(new MotivoAjusteCartao { Codigo = "591", Operadora = "026", Descricao = "ELO Assess Fee 0001 Refund" });
			ret.Add(new MotivoAjusteCartao { Codigo = "592", Operadora = "026", Descricao = "ELO Assess Fee 0002 Refund" });
			ret.Add(new MotivoAjusteCartao { Codigo = "593", Operadora = "026", Descricao = "ELO Assess Fee 0003 Refund" });
			ret.Add(new MotivoAjusteCartao { Codigo = "594", Operadora = "026", Descricao = "ELO Assessment Tax Refund" });
			ret.Add(new MotivoAjusteCartao { Codigo = "595", Operadora = "026", Descricao = "ELO Assessment Tax CBK" });
			ret.Add(new MotivoAjusteCartao { Codigo = "596", Operadora = "026", Descricao = "ELO Assess Tax Refund CBK" });
			// 597 and 600 have no entry, so 598, 599 and 601 stand as separate records. 598 and
			// 599 are delivery-labelled variants of terminals that also have plain fee codes at
			// 588 and 589.
			ret.Add(new MotivoAjusteCartao { Codigo = "598", Operadora = "026", Descricao = "POS Link2500 2G PR_ENTR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "599", Operadora = "026", Descricao = "POS Link2500 3G PR_ENTR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "601", Operadora = "026", Descricao = "Cobrança de taxa crédito" });
			// 612 (DR) and 613 (CR) put the debit first on consecutive codes, the opposite of many
			// pairs in the 160 to 180 range.
			ret.Add(new MotivoAjusteCartao { Codigo = "612", Operadora = "026", Descricao = "IOI Fees DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "613", Operadora = "026", Descricao = "IOI Fees CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "614", Operadora = "026", Descricao = "Moby6500 entrega bau" });
			ret.Add(new MotivoAjusteCartao { Codigo = "650", Operadora = "026", Descricao = "Printed Statement Weekly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "651", Operadora = "026", Descricao = "Printed State. Monthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "652", Operadora = "026", Descricao = "Printed State. BiMonth. Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "653", Operadora = "026", Descricao = "Email Statement Weekly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "654", Operadora = "026", Descricao = "Email Statement Monthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "655", Operadora = "026", Descricao = "Email State. BiMonthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "656", Operadora = "026", Descricao = "EDI Statement Weekly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "657", Operadora = "026", Descricao = "EDI Statement Monthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "658", Operadora = "026", Descricao = "EDI Statement BiMonthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "659", Operadora = "026", Descricao = "EDI Recon State. Weekly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "660", Operadora = "026", Descricao = "EDI Recon State. Monthly Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "661", Operadora = "026", Descricao = "EDI Recon State.BiMonth. Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "662", Operadora = "026", Descricao = "Clover Mobile Printer Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "663", Operadora = "026", Descricao = "Clover Mobile Dock Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "664", Operadora = "026", Descricao = "Clover Mobile Holster Fee" });
			// The 700 block holds commission, reserve and In/Out entries. Wherever a Dom/Int split
			// appears, the domestic variant takes the lower of two consecutive codes: 707/708,
			// 727/728, 737/738, 742/743, 757/758 and 777/778. 700, 720 and 730 are the undivided
			// versions of three of those families.
			ret.Add(new MotivoAjusteCartao { Codigo = "700", Operadora = "026", Descricao = "Compra In/Out - Todas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "701", Operadora = "026", Descricao = "Comissão do estabelecimento" });
			ret.Add(new MotivoAjusteCartao { Codigo = "702", Operadora = "026", Descricao = "Comissão do adquirente" });
			ret.Add(new MotivoAjusteCartao { Codigo = "703", Operadora = "026", Descricao = "Estorno da comissão do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "704", Operadora = "026", Descricao = "Estorno da comissão do adq" });
			ret.Add(new MotivoAjusteCartao { Codigo = "705", Operadora = "026", Descricao = "Nova comissão do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "706", Operadora = "026", Descricao = "Reserva do estabelecimento" });
			ret.Add(new MotivoAjusteCartao { Codigo = "707", Operadora = "026", Descricao = "Todas Compras In/Out - Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "708", Operadora = "026", Descricao = "Todas Compras In/Out - Int" });
			ret.Add(new MotivoAjusteCartao { Codigo = "709", Operadora = "026", Descricao = "Liquidação de reserva do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "710", Operadora = "026", Descricao = "Merch Comm Credit" });
			ret.Add(new MotivoAjusteCartao { Codigo = "711", Operadora = "026", Descricao = "ACQ COMM CREDIT" });
			ret.Add(new MotivoAjusteCartao { Codigo = "712", Operadora = "026", Descricao = "Reembolso taxa do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "713", Operadora = "026", Descricao = "Liquidação recup tx do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "714", Operadora = "026", Descricao = "Taxa reembolso est - Todas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "720", Operadora = "026", Descricao = "Ant espécie In/Out - Todas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "727", Operadora = "026", Descricao = "Ant espéc In/Out-Todas-Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "728", Operadora = "026", Descricao = "Ant espéc In/Out-Todas-Int" });
			ret.Add(new MotivoAjusteCartao { Codigo = "730", Operadora = "026", Descricao = "Reembolso In/Out - Todos" });
			ret.Add(new MotivoAjusteCartao { Codigo = "731", Operadora = "026", Descricao = "Cashback In/Out" });
			ret.Add(new MotivoAjusteCartao { Codigo = "737", Operadora = "026", Descricao = "Reemb In/Out - Todos - Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "738", Operadora = "026", Descricao = "Reemb In/Out - Todos - Int" });
			ret.Add(new MotivoAjusteCartao { Codigo = "740", Operadora = "026", Descricao = "Taxa compensação In/Out" });
			ret.Add(new MotivoAjusteCartao { Codigo = "741", Operadora = "026", Descricao = "Taxa In/Out por fax" });
			ret.Add(new MotivoAjusteCartao { Codigo = "742", Operadora = "026", Descricao = "Tx compensação In/Out - Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "743", Operadora = "026", Descricao = "Tx compensação In/Out - Int" });
			ret.Add(new MotivoAjusteCartao { Codigo = "750", Operadora = "026", Descricao = "Tx compensação In/Out - CFT" });
			ret.Add(new MotivoAjusteCartao { Codigo = "757", Operadora = "026", Descricao = "II Compras - Todas - Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "758", Operadora = "026", Descricao = "II Purchase-All-Int" });
			// 759 and 761 are DR, and 762 and 763 are their CR sides. 760 and 766 have no entry,
			// so the CR code is not a fixed offset from its DR: 759 to 762 is +3 and 761 to 763 is
			// +2.
			ret.Add(new MotivoAjusteCartao { Codigo = "759", Operadora = "026", Descricao = "Visa IAF Single DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "761", Operadora = "026", Descricao = "Visa IAF Multi DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "762", Operadora = "026", Descricao = "Visa IAF Single CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "763", Operadora = "026", Descricao = "Visa IAF Multi CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "764", Operadora = "026", Descricao = "Visa CBSA Fee DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "765", Operadora = "026", Descricao = "Visa CBSA Fee CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "767", Operadora = "026", Descricao = "Visa AISA Enh Pur DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "768", Operadora = "026", Descricao = "II Crédito" });
			ret.Add(new MotivoAjusteCartao { Codigo = "770", Operadora = "026", Descricao = "Visa AISA Enh Pur CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "777", Operadora = "026", Descricao = "II Cash Adv-All-Dom" });
			ret.Add(new MotivoAjusteCartao { Codigo = "778", Operadora = "026", Descricao = "II Cash Adv-All-Int" });
			// 780 and 781 are DR, and 782 and 783 are CR for the same Base/Enh pair in the same
			// order, so CR = DR + 2. 784 and 785 then go back to DR and CR on consecutive codes.
			ret.Add(new MotivoAjusteCartao { Codigo = "780", Operadora = "026", Descricao = "AISA Mult Base Pur DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "781", Operadora = "026", Descricao = "AISA Mult Enh Pur DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "782", Operadora = "026", Descricao = "AISA Mult Base Pur CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "783", Operadora = "026", Descricao = "AISA Mult Enh Pur CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "784", Operadora = "026", Descricao = "Acq. Service Fee DR." });
			ret.Add(new MotivoAjusteCartao { Codigo = "785", Operadora = "026", Descricao = "Acq. Service Fee CR." });
			ret.Add(new MotivoAjusteCartao { Codigo = "788", Operadora = "026", Descricao = "Acq Settl Purch Int Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "789", Operadora = "026", Descricao = "Acq Settl Refund Int Fee" });
			// 797 and 798 have identical descriptions, so only Codigo separates them.
			ret.Add(new MotivoAjusteCartao { Codigo = "797", Operadora = "026", Descricao = "Tx dom em espécie liq adq" });
			ret.Add(new MotivoAjusteCartao { Codigo = "798", Operadora = "026", Descricao = "Tx dom em espécie liq adq" });
			ret.Add(new MotivoAjusteCartao { Codigo = "800", Operadora = "026", Descricao = "Comissão de compra do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "801", Operadora = "026", Descricao = "Comissão de reembolso do EC" });
			ret.Add(new MotivoAjusteCartao { Codigo = "802", Operadora = "026", Descricao = "Taxa POS Web" });
			ret.Add(new MotivoAjusteCartao { Codigo = "803", Operadora = "026", Descricao = "Merch Refund Rev Comm" });
			ret.Add(new MotivoAjusteCartao { Codigo = "805", Operadora = "026", Descricao = "WhiteLabel_Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "808", Operadora = "026", Descricao = "Campanhas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "812", Operadora = "026", Descricao = "Crédito MDR - Social" });
			ret.Add(new MotivoAjusteCartao { Codigo = "813", Operadora = "026", Descricao = "Débito MDR - Social" });
			ret.Add(new MotivoAjusteCartao { Codigo = "844", Operadora = "026", Descricao = "Interchange Fee Debit" });
			// 850 and 851 are CR, and 852 and 853 are DR for the same two fees in the same order.
			// That gives DR = CR + 2, the reverse of the offset in the 780 block.
			ret.Add(new MotivoAjusteCartao { Codigo = "850", Operadora = "026", Descricao = "MC PWCB Fee CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "851", Operadora = "026", Descricao = "MC PCB Fee CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "852", Operadora = "026", Descricao = "MC PWCB Fee DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "853", Operadora = "026", Descricao = "MC PCB Fee DR" });
			// From 900 on, the debit side takes the lower code in each pair: 900/901, 950/951,
			// 953/954 and 956/957. 952 stands alone, and 955 has no entry.
			ret.Add(new MotivoAjusteCartao { Codigo = "900", Operadora = "026", Descricao = "Trans déb da conta contábil" });
			ret.Add(new MotivoAjusteCartao { Codigo = "901", Operadora = "026", Descricao = "CRÉD DIVERSOS CONTA CONTÁBIL" });
			ret.Add(new MotivoAjusteCartao { Codigo = "950", Operadora = "026", Descricao = "Transações débito diversas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "951", Operadora = "026", Descricao = "Transações crédito diversas" });
			ret.Add(new MotivoAjusteCartao { Codigo = "952", Operadora = "026", Descricao = "POS Crefisinha Fee" });
			ret.Add(new MotivoAjusteCartao { Codigo = "953", Operadora = "026", Descricao = "Debit compensaction by UR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "954", Operadora = "026", Descricao = "Credit compensaction by UR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "956", Operadora = "026", Descricao = "Misc DR - Lockin" });
			ret.Add(new MotivoAjusteCartao { Codigo = "957", Operadora = "026", Descricao = "Misc CR - Lockin" });
			// 997, 998 and 999 read as all-credit, all-debit and all entries, but in this list
			// they are ordinary records. Nothing here expands them into other codes or treats them
			// specially, and they come last only because of code order.
			ret.Add(new MotivoAjusteCartao { Codigo = "997", Operadora = "026", Descricao = "ALL CR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "998", Operadora = "026", Descricao = "ALL DR" });
			ret.Add(new MotivoAjusteCartao { Codigo = "999", Operadora = "026", Descricao = "Todos" });

			// The list is returned as built, not wrapped or copied. The caller holds the only
			// reference to it and owns it from here.
			return ret;
		}
		#endregion
	}
}
