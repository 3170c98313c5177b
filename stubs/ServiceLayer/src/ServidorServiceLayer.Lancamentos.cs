// Stand-in for the SAP Business One Service Layer (see ServidorServiceLayer.cs): the objects that 010's
// jobs post. SAP's own posting (the payments' journal entries, balances, checks) is not rebuilt: each post
// answers the new object's keys and writes the rows that the add-on reads back, in the session's company,
// in one transaction:
// - POST VendorPayments, IncomingPayments: the payment's header (OVPM, ORCT) under the next DocEntry and
//   DocNum, its invoice lines (PaymentInvoices: VPM2, RCT2) and, with a BillOfExchange, that bill of
//   exchange (OBOE under the next BoeKey, status G, PmntNum the payment); answered with DocEntry, DocNum;
// - POST BankPages: a line of the account's statement (OBNK) under the account's next Sequence; answered
//   with AccountCode, Sequence and BankCode (the sequence, which 004's TodosOsSboExtratoBancarioSl reads);
// - POST JournalEntries: a manual journal entry (OJDT under the next TransId and Number, type 30) with its
//   lines (JournalEntryLines: JDT1, numbered from 0, open for their whole debit or credit); answered with
//   JdtNum (the TransId, which 004's TodosOsLancamentoContabilDoSapSl reads) and Number.
// A property is written where the table has its column (the company's tables hold the columns that the
// programs read); the U_ fields keep their names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;
using Sap.Data.Hana;

namespace ServiceLayer
{
    public sealed partial class ServidorServiceLayer
    {
        // The Service Layer's names of the payments' documents and their object codes.
        private static readonly Dictionary<string, string> TiposDeDocumento = new Dictionary<string, string>
        {
            ["it_Invoice"] = "13", ["it_CredItnote"] = "14", ["it_DownPayment"] = "203", ["it_PurchaseInvoice"] = "18",
            ["it_PurchaseCreditNote"] = "19", ["it_PurchaseDownPayment"] = "204", ["it_JournalEntry"] = "30"
        };

        private (HttpStatusCode, object) Lancar(string recurso, HttpListenerRequest pedido, string empresa)
        {
            var corpo = Corpo(pedido);
            using (var banco = new Tabelas(_conexao, empresa))
            {
                var resposta = recurso == "BankPages" ? LancarExtrato(banco, corpo)
                    : recurso == "JournalEntries" ? LancarLancamentoContabil(banco, corpo) : LancarPagamento(banco, recurso, corpo);
                banco.Confirmar();
                return (HttpStatusCode.Created, resposta);
            }
        }

        private static object LancarPagamento(Tabelas banco, string recurso, Dictionary<string, JsonElement> corpo)
        {
            var saida = recurso == "VendorPayments";
            var (cabecalho, linhas) = saida ? ("OVPM", "VPM2") : ("ORCT", "RCT2");
            var chave = banco.Proximo(cabecalho, "DocEntry");
            var numero = banco.Proximo(cabecalho, "DocNum");
            var valor = Valor(corpo);
            var total = new[] { "CashSum", "TransferSum", "BillOfExchangeAmount" }.Sum(c => Numero(valor(c)))
                        + Itens(corpo, "PaymentChecks").Sum(c => Numero(Valor(c)("CheckSum")))
                        + Itens(corpo, "PaymentCreditCards").Sum(c => Numero(Valor(c)("CreditSum")))
                        + Itens(corpo, "PaymentAccounts").Sum(c => Numero(Valor(c)("SumPaid")));
            var tipo = valor("DocType");

            var colunas = Campos(corpo);
            colunas["DocEntry"] = chave;
            colunas["DocNum"] = numero;
            colunas["ObjType"] = saida ? "46" : "24";
            colunas["DocType"] = tipo == "rAccount" ? "A" : tipo == "rSupplier" ? "S" : "C";
            colunas["DocDueDate"] = Data(valor("DueDate") ?? valor("DocDate"));
            colunas["DocCurr"] = valor("DocCurrency");
            colunas["CashAcct"] = valor("CashAccount");
            colunas["PrjCode"] = valor("ProjectCode");
            colunas["BPLId"] = Inteiro(valor("BPLID"));
            colunas["JrnlMemo"] = valor("JournalRemarks");
            colunas["Comments"] = valor("Remarks");
            colunas["DocTotal"] = total;
            colunas["Canceled"] = "N";

            var boleto = corpo.TryGetValue("BillOfExchange", out var b) && b.ValueKind == JsonValueKind.Object
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(b.GetRawText()) : null;
            if (boleto != null)
            {
                var doBoleto = Valor(boleto);
                var boeKey = banco.Proximo("OBOE", "BoeKey");
                var colunasDoBoleto = Campos(boleto);
                colunasDoBoleto["BoeKey"] = boeKey;
                colunasDoBoleto["BoeNum"] = boeKey;
                colunasDoBoleto["BoeType"] = saida ? "O" : "I";
                colunasDoBoleto["BoeStatus"] = "G";
                colunasDoBoleto["PmntNum"] = chave;
                colunasDoBoleto["PmntDate"] = Data(valor("DocDate"));
                colunasDoBoleto["TaxDate"] = Data(valor("TaxDate") ?? valor("DocDate"));
                colunasDoBoleto["CreateDate"] = DateTime.Today;
                colunasDoBoleto["DueDate"] = Data(doBoleto("BillOfExchangeDueDate"));
                colunasDoBoleto["BoeSum"] = colunasDoBoleto["BoeSumSC"] = Numero(valor("BillOfExchangeAmount"));
                colunasDoBoleto["CardCode"] = valor("CardCode");
                colunasDoBoleto["CardName"] = valor("CardName");
                colunasDoBoleto["BPLId"] = Inteiro(valor("BPLID"));
                colunasDoBoleto["BPBankCod"] = doBoleto("BPBankCode");
                colunasDoBoleto["BPBankAct"] = doBoleto("BPBankAct");
                colunasDoBoleto["BPBankCtr"] = doBoleto("BPBankCountry");
                colunasDoBoleto["PayMethCod"] = doBoleto("PaymentMethodCode");
                colunasDoBoleto["Comments"] = doBoleto("Remarks");
                banco.Inserir("OBOE", colunasDoBoleto);
                colunas["BoeAbs"] = boeKey;
                colunas["BoeNum"] = boeKey;
            }

            banco.Inserir(cabecalho, colunas);
            var linha = 0;
            foreach (var fatura in Itens(corpo, "PaymentInvoices"))
            {
                var daFatura = Valor(fatura);
                var colunasDaLinha = Campos(fatura);
                colunasDaLinha["DocNum"] = chave;
                colunasDaLinha["InvoiceId"] = linha++;
                colunasDaLinha["DocEntry"] = Numero(daFatura("DocEntry"));
                colunasDaLinha["InvType"] = TiposDeDocumento.TryGetValue(daFatura("InvoiceType") ?? string.Empty, out var objeto) ? objeto : daFatura("InvoiceType");
                colunasDaLinha["ObjType"] = colunasDaLinha["InvType"];
                colunasDaLinha["InstId"] = Inteiro(daFatura("InstallmentId"));
                colunasDaLinha["DocLine"] = Inteiro(daFatura("DocLine"));
                colunasDaLinha["SumApplied"] = colunasDaLinha["AppliedSys"] = Numero(daFatura("SumApplied"));
                colunasDaLinha["DcntSum"] = Numero(daFatura("TotalDiscount"));
                banco.Inserir(linhas, colunasDaLinha);
            }

            return new { DocEntry = chave, DocNum = numero };
        }

        private static object LancarExtrato(Tabelas banco, Dictionary<string, JsonElement> corpo)
        {
            var valor = Valor(corpo);
            var conta = valor("AccountCode");
            var sequencia = banco.Proximo("OBNK", "Sequence", "AcctCode", conta);
            banco.Inserir("OBNK", new Dictionary<string, object>
            {
                ["AcctCode"] = conta,
                ["Sequence"] = sequencia,
                ["VisOrder"] = sequencia,
                ["Ref"] = valor("Reference"),
                ["ExternCode"] = valor("ExternalCode"),
                ["DueDate"] = Data(valor("DueDate")),
                ["StatemNo"] = Inteiro(valor("StatementNumber")),
                ["DocNum"] = valor("InvoiceNumberEx"),
                ["DebAmount"] = Numero(valor("DebitAmount")),
                ["CredAmnt"] = Numero(valor("CreditAmount")),
                ["Memo"] = valor("Memo"),
                ["CardCode"] = valor("BPCode"),
                ["BankMatch"] = 0
            });
            return new { AccountCode = conta, Sequence = sequencia, BankCode = sequencia };
        }

        private static object LancarLancamentoContabil(Tabelas banco, Dictionary<string, JsonElement> corpo)
        {
            var transacao = banco.Proximo("OJDT", "TransId");
            var numero = banco.Proximo("OJDT", "Number");
            var valor = Valor(corpo);
            var linhas = Itens(corpo, "JournalEntryLines").ToList();

            // A date left empty (0001-01-01, as the add-on sends one it did not set) is the posting date.
            var lancamento = Data(valor("ReferenceDate"));
            object DataOuLancamento(string texto) => Data(texto) is DateTime data && data > DateTime.MinValue ? data : lancamento;

            var colunas = Campos(corpo);
            colunas["TransId"] = transacao;
            colunas["Number"] = numero;
            colunas["ObjType"] = 30;
            colunas["TransType"] = "30";
            colunas["RefDate"] = lancamento;
            colunas["TaxDate"] = DataOuLancamento(valor("TaxDate"));
            colunas["DueDate"] = DataOuLancamento(valor("DueDate"));
            colunas["Ref1"] = valor("Reference");
            colunas["Project"] = valor("ProjectCode");
            colunas["TransCode"] = valor("TransactionCode");
            colunas["AtcEntry"] = Inteiro(valor("AttachmentEntry"));
            colunas["LocTotal"] = linhas.Sum(l => Numero(Valor(l)("Debit")));
            colunas["BtfStatus"] = "O";
            banco.Inserir("OJDT", colunas);

            var linhaId = 0;
            foreach (var linha in linhas)
            {
                var daLinha = Valor(linha);
                var colunasDaLinha = Campos(linha);
                var debito = Numero(daLinha("Debit"));
                colunasDaLinha["TransId"] = transacao;
                colunasDaLinha["Line_ID"] = linhaId++;
                colunasDaLinha["ObjType"] = 30;
                colunasDaLinha["TransType"] = "30";
                colunasDaLinha["Account"] = daLinha("AccountCode");
                colunasDaLinha["ShortName"] = daLinha("ShortName") ?? daLinha("AccountCode");
                colunasDaLinha["ContraAct"] = daLinha("ContraAccount");
                colunasDaLinha["Debit"] = colunasDaLinha["BalDueDeb"] = debito;
                colunasDaLinha["Credit"] = colunasDaLinha["BalDueCred"] = Numero(daLinha("Credit"));
                colunasDaLinha["DebCred"] = debito > 0 ? "D" : "C";
                colunasDaLinha["RefDate"] = DataOuLancamento(daLinha("ReferenceDate1"));
                colunasDaLinha["TaxDate"] = DataOuLancamento(daLinha("TaxDate"));
                colunasDaLinha["DueDate"] = DataOuLancamento(daLinha("DueDate"));
                colunasDaLinha["Project"] = daLinha("ProjectCode");
                colunasDaLinha["ProfitCode"] = daLinha("CostingCode");
                for (var dimensao = 2; dimensao <= 5; dimensao++)
                    colunasDaLinha["OcrCode" + dimensao] = daLinha("CostingCode" + dimensao);
                colunasDaLinha["BPLId"] = Inteiro(daLinha("BPLID"));
                colunasDaLinha["ExtrMatch"] = 0;
                banco.Inserir("JDT1", colunasDaLinha);
            }

            return new { JdtNum = transacao, Number = numero };
        }

        private static Func<string, string> Valor(Dictionary<string, JsonElement> corpo) =>
            nome => corpo.TryGetValue(nome, out var valor) && valor.ValueKind != JsonValueKind.Null ? valor.ToString() : null;

        private static decimal Numero(string texto) =>
            decimal.TryParse(texto, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var numero) ? numero : 0;

        private static object Inteiro(string texto) => texto == null ? (object)null : Numero(texto);

        private static object Data(string texto) =>
            DateTime.TryParseExact(texto, new[] { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss" }, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var data) ? data : (object)null;

        private static IEnumerable<Dictionary<string, JsonElement>> Itens(Dictionary<string, JsonElement> corpo, string nome) =>
            corpo.TryGetValue(nome, out var itens) && itens.ValueKind == JsonValueKind.Array
                ? itens.EnumerateArray().Select(i => JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(i.GetRawText()))
                : Enumerable.Empty<Dictionary<string, JsonElement>>();

        // The properties that are the table's columns by their own names (CardCode, DocDate, U_...).
        private static Dictionary<string, object> Campos(Dictionary<string, JsonElement> corpo) =>
            corpo.Where(c => c.Value.ValueKind != JsonValueKind.Object && c.Value.ValueKind != JsonValueKind.Array)
                .ToDictionary(c => c.Key, c => c.Value.ValueKind == JsonValueKind.Null ? null
                    : c.Value.ValueKind == JsonValueKind.Number ? Numero(c.Value.ToString())
                    : Data(c.Value.ToString()) ?? c.Value.ToString(), StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The company's tables in the post's transaction, on a connection of its own; what Confirmar
        /// does not commit is rolled back.
        /// </summary>
        private sealed class Tabelas : IDisposable
        {
            private readonly HanaConnection _conexao;
            private readonly HanaTransaction _transacao;

            public Tabelas(string conexao, string empresa)
            {
                _conexao = new HanaConnection(conexao);
                try
                {
                    _conexao.Open();
                    _conexao.ChangeDatabase(empresa);
                    _transacao = _conexao.BeginTransaction();
                }
                catch
                {
                    _conexao.Dispose();
                    throw;
                }
            }

            public void Confirmar() => _transacao.Commit();

            public void Dispose()
            {
                _transacao.Dispose();
                _conexao.Dispose();
            }

            private HanaCommand Comando(string sql, params object[] valores)
            {
                var comando = _conexao.CreateCommand();
                comando.Transaction = _transacao;
                comando.CommandText = sql;
                foreach (var valor in valores)
                    comando.Parameters.Add(new HanaParameter { Value = valor ?? DBNull.Value });
                return comando;
            }

            public object Executar(string sql, params object[] valores)
            {
                using (var comando = Comando(sql, valores))
                    return comando.ExecuteScalar();
            }

            public int Proximo(string tabela, string coluna, string filtro = null, object valor = null) =>
                Convert.ToInt32(filtro == null ? Executar($"SELECT IFNULL(MAX(\"{coluna}\"), 0) FROM \"{tabela}\"")
                    : Executar($"SELECT IFNULL(MAX(\"{coluna}\"), 0) FROM \"{tabela}\" WHERE \"{filtro}\" = ?", valor)) + 1;

            public void Inserir(string tabela, Dictionary<string, object> valores)
            {
                List<string> colunas;
                using (var comando = Comando($"SELECT * FROM \"{tabela}\" WHERE 1 = 0"))
                using (var leitor = comando.ExecuteReader())
                    colunas = Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetName).ToList();

                var usadas = colunas.Where(c => valores.ContainsKey(c) && valores[c] != null).ToList();
                var sql = $"INSERT INTO \"{tabela}\" ({string.Join(", ", usadas.Select(c => $"\"{c}\""))}) VALUES ({string.Join(", ", usadas.Select(_ => "?"))})";
                using (var comando = Comando(sql, usadas.Select(c => valores[c]).ToArray()))
                    comando.ExecuteNonQuery();
            }
        }
    }
}
