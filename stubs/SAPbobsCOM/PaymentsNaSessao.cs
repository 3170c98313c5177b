// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an
// incoming or outgoing payment (ORCT / OVPM), kept in the session (ObjetoDoSap); it needs its
// partner (CardCode), or an account line when it is a payment to accounts (DocType rAccount). A
// connected session's Add writes the rows that the add-on reads back (Lancar), the only writer of
// them: the Service Layer stand-in hands its posted VendorPayments and IncomingPayments on to it;
// SAP's own posting (journal entry, balances) is not rebuilt. GetByKey of a payment that the session
// does not hold reads those rows (LerDaEmpresa), and Cancel marks the payment's row cancelled
// (GravarNaEmpresa).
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
            ["BPLID"] = "BPLId", ["DocCurrency"] = "DocCurr",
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
        /// Cancel's flag: the payment's row Canceled Y.
        /// </summary>
        protected override void GravarNaEmpresa()
        {
            if (Equals(Campo("Cancelled"), BoYesNoEnum.tYES))
                BancoDaEmpresa.Executar(Company, ($"UPDATE \"{Tabelas.Pagamentos}\" SET \"Canceled\" = ? WHERE \"DocEntry\" = ?", new object[] { "Y", DocEntry }));
        }

        /// <summary>
        /// The payment's header (OVPM, ORCT) under the next DocEntry and DocNum, its invoice lines (VPM2,
        /// RCT2) and, with a bill of exchange, that bill (OBOE under the next BoeKey, status G, PmntNum the
        /// payment), in one transaction; a field is written where the table has a column of its name.
        /// </summary>
        protected override int? Lancar()
        {
            var saida = Saida;
            var (tabela, tabelaDasLinhas) = Tabelas;
            var chave = BancoDaEmpresa.Proximo(Company, tabela, "DocEntry");
            Gravar(BancoDaEmpresa.Proximo(Company, tabela, "DocNum"), "DocNum"); // the payment keeps its number (the Service Layer stand-in answers it)
            decimal Soma(string grupo, string campo) => Linhas(grupo).Sum(linha => Valor<decimal>(linha, campo));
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
                ["DocTotal"] = new[] { "CashSum", "TransferSum", "BillOfExchangeAmount" }.Sum(campo => Ler<decimal>(campo))
                    + Soma("Payments_Checks", "CheckSum") + Soma("Payments_CreditCards", "CreditSum") + Soma("Payments_Accounts", "SumPaid"),
                ["Canceled"] = "N",
            };

            var comandos = new List<(string, object[])>();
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
            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            return chave;
        }
    }
}
