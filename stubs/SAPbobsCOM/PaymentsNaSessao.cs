// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an
// incoming or outgoing payment (ORCT / OVPM), kept in the session (ObjetoDoSap); it needs its
// partner (CardCode), or an account line when it is a payment to accounts (DocType rAccount). A
// connected session's Add writes the rows that the add-on reads back (Lancar), the only writer of
// them, with the payment's journal entry and its card lines' instalments (RCT3, OCRH): the Service
// Layer stand-in hands its posted VendorPayments and IncomingPayments on to it; balances are not
// rebuilt; when its entry's Add fails, the payment's Add fails with that error and writes nothing.
// GetByKey of a payment that the session does not hold reads those rows (LerDaEmpresa), and Cancel
// marks the payment's row cancelled and cancels its entry (GravarNaEmpresa), or refuses a payment
// already cancelled and posts nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class PaymentsNaSessao : ObjetoDoSap, Payments
    {
        /// <summary>
        /// The header's fields that the payment's table holds, by the DI API's name, and their columns.
        /// </summary>
        private static readonly Dictionary<string, string> ColunasDoPagamento = new Dictionary<string, string>
        {
            ["DocEntry"] = "DocEntry", ["DocNum"] = "DocNum", ["DocDate"] = "DocDate", ["TaxDate"] = "TaxDate", ["DueDate"] = "DocDueDate",
            ["CardCode"] = "CardCode", ["CardName"] = "CardName", ["Address"] = "Address", ["Remarks"] = "Comments",
            ["JournalRemarks"] = "JrnlMemo", ["ProjectCode"] = "PrjCode", ["CashAccount"] = "CashAcct", ["CashSum"] = "CashSum",
            ["BPLID"] = "BPLId", ["DocCurrency"] = "DocCurr", ["TransId"] = "TransId",
        };

        /// <summary>
        /// The invoice lines' fields that the lines' table holds, and their columns.
        /// </summary>
        private static readonly Dictionary<string, string> ColunasDasFaturas = new Dictionary<string, string>
        {
            ["DocEntry"] = "DocEntry", ["DocLine"] = "DocLine", ["InstallmentId"] = "InstId", ["InvoiceType"] = "InvType",
            ["SumApplied"] = "SumApplied", ["TotalDiscount"] = "DcntSum",
        };

        private Payments_Invoices _invoices;

        internal PaymentsNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "Payments";

        protected override string CampoObrigatorio => Ler<string>("DocType") == "rAccount" ? "Payments_Accounts.AccountCode" : "CardCode";

        public int DocEntry => Ler<int>();

        public DateTime DocDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string CardCode { get => Ler<string>(); set => Gravar(value); }

        public string CardName { get => Ler<string>(); set => Gravar(value); }

        public string Address { get => Ler<string>(); set => Gravar(value); }

        public string Remarks { get => Ler<string>(); set => Gravar(value); }

        public string JournalRemarks { get => Ler<string>(); set => Gravar(value); }

        public string ProjectCode { get => Ler<string>(); set => Gravar(value); }

        public string CashAccount { get => Ler<string>(); set => Gravar(value); }

        public double CashSum { get => Ler<double>(); set => Gravar(value); }

        public int BPLID { get => Ler<int>(); set => Gravar(value); }

        public BoRcptTypes DocType { get => Ler<BoRcptTypes>(); set => Gravar(value); }

        public BoPaymentsObjectType DocObjectCode { get => Ler<BoPaymentsObjectType>(); set => Gravar(value); }

        public double BillOfExchangeAmount { get => Ler<double>(); set => Gravar(value); }

        public BillOfExchange BillOfExchange => new BillOfExchangeNaSessao(this);

        public Payments_Invoices Invoices => _invoices ?? (_invoices = new Payments_InvoicesNaSessao(this));

        public bool GetByKey(int docEntry) => Carregar(docEntry);

        /// <summary>
        /// Cancel, refused for a payment already cancelled: in the session, or its row's Canceled Y.
        /// </summary>
        public override int Cancel()
        {
            var cancelado = Equals(Campo("Cancelled"), BoYesNoEnum.tYES) || Valores.NaEmpresa
                && BancoDaEmpresa.Linhas(Company, $"SELECT \"Canceled\" FROM \"{Tabelas.Pagamentos}\" WHERE \"DocEntry\" = ?", DocEntry).Any(linha => Equals(Campo(linha, "Canceled"), "Y"));
            return cancelado ? Company.Fail(-1, $"{_tipo} {DocEntry} já cancelado.") : base.Cancel();
        }

        private bool Saida => _tipo.Equals(BoObjectTypes.oVendorPayments);

        private (string Pagamentos, string Faturas) Tabelas => Saida ? ("OVPM", "VPM2") : ("ORCT", "RCT2");

        /// <summary>
        /// The payment's header (OVPM, ORCT) and its invoice lines (VPM2, RCT2).
        /// </summary>
        protected override ValoresDoObjeto LerDaEmpresa(string chave)
        {
            var pagamento = BancoDaEmpresa.Linhas(Company, $"SELECT * FROM \"{Tabelas.Pagamentos}\" WHERE \"DocEntry\" = ?", int.Parse(chave)).FirstOrDefault();
            if (pagamento == null)
                return null;
            var valores = new ValoresDoObjeto { Cabecalho = BancoDaEmpresa.Campos(pagamento, ColunasDoPagamento) };
            valores.Grupos["Payments_Invoices"] = BancoDaEmpresa.Linhas(Company, $"SELECT * FROM \"{Tabelas.Faturas}\" WHERE \"DocNum\" = ? ORDER BY \"DocEntry\", \"InstId\"", int.Parse(chave))
                .ConvertAll(fatura => BancoDaEmpresa.Campos(fatura, ColunasDasFaturas));
            return valores;
        }

        /// <summary>
        /// Cancel's flag: the payment's row Canceled Y, and its entry cancelled (its reversal posted).
        /// </summary>
        protected override void GravarNaEmpresa()
        {
            if (!Equals(Campo("Cancelled"), BoYesNoEnum.tYES))
                return;
            BancoDaEmpresa.Executar(Company, ($"UPDATE \"{Tabelas.Pagamentos}\" SET \"Canceled\" = ? WHERE \"DocEntry\" = ?", new object[] { "Y", DocEntry }));
            var lancamento = new JournalEntriesNaSessao(Company, BoObjectTypes.oJournalEntries);
            if (Ler<int>("TransId") > 0 && lancamento.GetByKey(Ler<int>("TransId")))
                lancamento.Cancel();
        }

        /// <summary>
        /// The payment's header (OVPM, ORCT) under the next DocEntry and DocNum, its total the means of
        /// payment (cash, transfer, bill of exchange, cheques, cards), with its journal entry (TransId),
        /// its invoice lines (VPM2, RCT2), with a bill of exchange that bill (OBOE under the next
        /// BoeKey, status G, PmntNum the payment), and its card lines (RCT3, LineID from 0) each with
        /// its instalments in the card management (OCRH under the next AbsId, the first FirstPaymentDue
        /// and CreditSum less the others' AdditionalPaymentSum, each further one a month later, not
        /// deposited), in one transaction; a field is written where the table has a column of its name.
        /// </summary>
        protected override int? Lancar()
        {
            var saida = Saida;
            var (tabela, tabelaDasLinhas) = Tabelas;
            var chave = BancoDaEmpresa.Proximo(Company, tabela, "DocEntry");
            Gravar(BancoDaEmpresa.Proximo(Company, tabela, "DocNum"), "DocNum"); // the payment keeps its number (the Service Layer stand-in answers it)
            decimal Soma(string grupo, string campo) => Linhas(grupo).Sum(linha => Valor<decimal>(linha, campo));
            var total = new[] { "CashSum", "TransferSum", "BillOfExchangeAmount" }.Sum(campo => Ler<decimal>(campo))
                + Soma("Payments_Checks", "CheckSum") + Soma("Payments_CreditCards", "CreditSum");
            var comandos = new List<(string, object[])>();
            Gravar(Lancamento(chave, total, comandos), "TransId");
            var tipo = Texto(Campo("DocType"));
            var pagamento = new Dictionary<string, object>(Valores.Cabecalho, StringComparer.OrdinalIgnoreCase)
            {
                ["DocEntry"] = chave,
                ["ObjType"] = saida ? "46" : "24",
                ["DocType"] = tipo == "rAccount" ? "A" : tipo == "rSupplier" ? "S" : "C",
                ["DocDueDate"] = Campo("DueDate") ?? Campo("DocDate"),
                ["DocCurr"] = Campo("DocCurrency"),
                ["CashAcct"] = Campo("CashAccount"),
                ["PrjCode"] = Campo("ProjectCode"),
                ["BPLId"] = Campo("BPLID"),
                ["JrnlMemo"] = Campo("JournalRemarks"),
                ["Comments"] = Campo("Remarks"),
                ["DocTotal"] = total,
                ["Canceled"] = "N",
            };

            var boleto = Linhas("Payments_BillOfExchange").FirstOrDefault();
            if (boleto != null)
            {
                var boeKey = BancoDaEmpresa.Proximo(Company, "OBOE", "BoeKey");
                comandos.Add(BancoDaEmpresa.Inserir(Company, "OBOE", new Dictionary<string, object>(boleto, StringComparer.OrdinalIgnoreCase)
                {
                    ["BoeKey"] = boeKey,
                    ["BoeNum"] = boeKey,
                    ["BoeType"] = saida ? "O" : "I",
                    ["BoeStatus"] = "G",
                    ["PmntNum"] = chave,
                    ["PmntDate"] = Campo("DocDate"),
                    ["TaxDate"] = Campo("TaxDate") ?? Campo("DocDate"),
                    ["CreateDate"] = DateTime.Today,
                    ["DueDate"] = Campo(boleto, "BillOfExchangeDueDate"),
                    ["BoeSum"] = Ler<decimal>(nameof(BillOfExchangeAmount)),
                    ["BoeSumSC"] = Ler<decimal>(nameof(BillOfExchangeAmount)),
                    ["CardCode"] = Campo("CardCode"),
                    ["CardName"] = Campo("CardName"),
                    ["BPLId"] = Campo("BPLID"),
                    ["BPBankCod"] = Campo(boleto, "BPBankCode"),
                    ["BPBankCtr"] = Campo(boleto, "BPBankCountry"),
                    ["PayMethCod"] = Campo(boleto, "PaymentMethodCode"),
                    ["Comments"] = Campo(boleto, "Remarks"),
                }));
                pagamento["BoeAbs"] = pagamento["BoeNum"] = boeKey;
            }

            comandos.Add(BancoDaEmpresa.Inserir(Company, tabela, pagamento));
            comandos.AddRange(Linhas("Payments_Invoices").Select((fatura, linha) =>
            {
                var documento = Texto(Convert.ToInt32(Valor<BoRcptInvTypes>(fatura, "InvoiceType")));
                return BancoDaEmpresa.Inserir(Company, tabelaDasLinhas, new Dictionary<string, object>(fatura, StringComparer.OrdinalIgnoreCase)
                {
                    ["DocNum"] = chave,
                    ["InvoiceId"] = linha,
                    ["InvType"] = documento,
                    ["ObjType"] = documento,
                    ["InstId"] = Campo(fatura, "InstallmentId"),
                    ["AppliedSys"] = Campo(fatura, "SumApplied"),
                    ["DcntSum"] = Campo(fatura, "TotalDiscount"),
                });
            }));
            var parcela = BancoDaEmpresa.Proximo(Company, "OCRH", "AbsId");
            foreach (var (cartao, linha) in Linhas("Payments_CreditCards").Select((cartao, linha) => (cartao, linha)))
            {
                var parcelas = Math.Max(1, Valor<int>(cartao, "NumOfPayments"));
                var (primeira, demais) = (Valor<DateTime>(cartao, "FirstPaymentDue"), Valor<decimal>(cartao, "AdditionalPaymentSum"));
                comandos.Add(BancoDaEmpresa.Inserir(Company, "RCT3", new Dictionary<string, object>(cartao, StringComparer.OrdinalIgnoreCase)
                {
                    ["DocNum"] = chave, ["LineID"] = linha, ["NumOfPmnts"] = parcelas, ["FirstDue"] = primeira,
                }));
                for (var numero = 0; numero < parcelas; numero++)
                    comandos.Add(BancoDaEmpresa.Inserir(Company, "OCRH", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["AbsId"] = parcela++, ["RctAbs"] = chave, ["RcptLineId"] = linha, ["CardCode"] = Campo("CardCode"), ["CardName"] = Campo("CardName"),
                        ["CreditCard"] = Campo(cartao, "CreditCard"), ["VoucherNum"] = Campo(cartao, "VoucherNum"), ["NumOfPmnts"] = parcelas,
                        ["CreditSum"] = numero == 0 ? Valor<decimal>(cartao, "CreditSum") - demais * (parcelas - 1) : demais,
                        ["PayDate"] = primeira.AddMonths(numero), ["Project"] = Campo("ProjectCode"), ["Deposited"] = "N", ["Canceled"] = "N",
                    }));
            }

            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            return chave;
        }

        /// <summary>
        /// The payment's journal entry (a JournalEntriesNaSessao of the payment, type 24 or 46, whose
        /// rows join the payment's commands) on the payment's dates, as SAP posts it: first each means
        /// of payment on its account (cash, transfer, each cheque's and card's, the bill of exchange on
        /// the partner, on BoeAccount or else the partner's account), then where it goes: the account
        /// lines of a payment to accounts (each its SumPaid) or else the partner (ShortName its
        /// CardCode, on its control account, DebPayAcct, where the company holds one, or else on its
        /// code) with the total; an incoming payment debits the means and credits the rest, an outgoing
        /// one the other way round, each line in the payment's branch and against the first line of the
        /// other side; gives its TransId, or stops the payment's Add when the entry's Add fails.
        /// </summary>
        private int Lancamento(int chave, decimal total, List<(string, object[])> comandos)
        {
            var parceiro = CardCode;
            var contaDoParceiro = string.IsNullOrEmpty(parceiro) ? null : BancoDaEmpresa.Linhas(Company, "SELECT * FROM \"OCRD\" WHERE \"CardCode\" = ?", parceiro)
                .Select(linha => Campo(linha, "DebPayAcct")).FirstOrDefault() ?? parceiro;
            var meios = new List<(object Conta, string Parceiro, decimal Valor)>
            {
                (Campo("CashAccount"), null, Ler<decimal>("CashSum")),
                (Campo("TransferAccount"), null, Ler<decimal>("TransferSum")),
                (Campo("BoeAccount") ?? contaDoParceiro, parceiro, Ler<decimal>("BillOfExchangeAmount")),
            };
            meios.AddRange(Linhas("Payments_Checks").Select(cheque => (Campo(cheque, "CheckAccount") ?? Campo("CheckAccount"), (string)null, Valor<decimal>(cheque, "CheckSum"))));
            meios.AddRange(Linhas("Payments_CreditCards").Select(cartao => (Campo(cartao, "CreditAcct"), (string)null, Valor<decimal>(cartao, "CreditSum"))));
            var destinos = Texto(Campo("DocType")) == "rAccount"
                ? Linhas("Payments_Accounts").Select(conta => (Campo(conta, "AccountCode"), (string)null, Valor<decimal>(conta, "SumPaid"))).ToList()
                : new List<(object, string, decimal)> { (contaDoParceiro, parceiro, total) };
            Dictionary<string, object> Linha((object Conta, string Parceiro, decimal Valor) linha, bool debito) => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["AccountCode"] = linha.Conta,
                ["ShortName"] = linha.Parceiro,
                ["Debit"] = debito ? linha.Valor : 0m,
                ["Credit"] = debito ? 0m : linha.Valor,
                ["BPLID"] = BPLID > 0 ? (object)BPLID : null,
            };

            var linhas = meios.Where(meio => meio.Valor != 0).Select(meio => Linha(meio, !Saida))
                .Concat(destinos.Where(destino => destino.Item3 != 0).Select(destino => Linha(destino, Saida))).ToList();
            foreach (var linha in linhas)
                linha["ContraAccount"] = linhas.Where(outra => (Valor<decimal>(outra, "Debit") != 0) != (Valor<decimal>(linha, "Debit") != 0))
                    .Select(outra => Campo(outra, "ShortName") ?? Campo(outra, "AccountCode")).FirstOrDefault();
            var lancamento = new JournalEntriesNaSessao(Company, BoObjectTypes.oJournalEntries) { Documento = (Saida ? "46" : "24", chave, comandos) };
            lancamento.ReferenceDate = DocDate;
            lancamento.TaxDate = Campo("TaxDate") == null ? DocDate : TaxDate;
            lancamento.DueDate = Campo("DueDate") == null ? DocDate : DueDate;
            lancamento.Memo = JournalRemarks;
            lancamento.ProjectCode = ProjectCode;
            lancamento.Valores.Grupos["JournalEntries_Lines"] = linhas;
            if (lancamento.Add() != 0)
                throw new LancamentoRecusado();
            return Convert.ToInt32(Company.GetNewObjectKey());
        }
    }
}
