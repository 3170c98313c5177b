// Stand-in for the SAP Business One Service Layer (see ServidorServiceLayer.cs): the objects that TortaRia.Web.API's
// jobs post. Each post is handed on to the DI API stand-in's business object (stubs/SAPbobsCOM), in a
// session of its own connected to the company, as a user field is (CriarCampo); that object writes the
// rows that the add-on reads back and gives the keys that the post answers:
// - POST VendorPayments, IncomingPayments: a payment (PaymentsNaSessao: OVPM or ORCT, its invoice lines
//   in VPM2 or RCT2, its bill of exchange in OBOE); answered with DocEntry and DocNum;
// - POST JournalEntries: a manual journal entry (JournalEntriesNaSessao: OJDT and its lines in JDT1);
//   answered with JdtNum (the TransId, which MeldeVel.Infra.BancoDeDados.Linq2Db's TodosOsLancamentoContabilDoSapSl reads) and Number;
// - POST BankPages: a line of the account's statement (BankPagesNoBanco: OBNK); answered with
//   AccountCode, Sequence and BankCode (the sequence, which MeldeVel.Infra.BancoDeDados.Linq2Db's TodosOsSboExtratoBancarioSl reads);
// - POST BillOfExchangeTransactions: bills moved to another status (BillOfExchangeTransactionNaSessao:
//   OBOT, its lines in BOT1, each bill's BoeStatus in OBOE); answered with BoeKey (its AbsEntry), and with no
//   Number (the transaction's journal entry, which 004 reads), as the transaction posts none.
// The body's properties are the DI object's fields by the same names (CardCode, DocDate, DocType
// rSupplier, InvoiceType it_Invoice, U_...); its collections are the object's line groups under their
// DI API names (GruposDoDi). The Service Layer's own rules, which the DI API's objects have not, are
// kept here (RegrasDoServiceLayer). A refused post answers the DI object's error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;
using SAPbobsCOM;

namespace ServiceLayer
{
    public sealed partial class ServidorServiceLayer
    {
        // The DI API's object that each posted entity is.
        private static readonly Dictionary<string, BoObjectTypes> ObjetosDoDi = new Dictionary<string, BoObjectTypes>
        {
            ["VendorPayments"] = BoObjectTypes.oVendorPayments, ["IncomingPayments"] = BoObjectTypes.oIncomingPayments,
            ["JournalEntries"] = BoObjectTypes.oJournalEntries, ["BankPages"] = BoObjectTypes.oBankPages,
            ["BillOfExchangeTransactions"] = BoObjectTypes.oBillOfExchangeTransactions
        };

        // The Service Layer's collections under the DI API's names of the objects' line groups.
        private static readonly Dictionary<string, string> GruposDoDi = new Dictionary<string, string>
        {
            ["PaymentInvoices"] = "Payments_Invoices", ["PaymentChecks"] = "Payments_Checks", ["PaymentCreditCards"] = "Payments_CreditCards",
            ["PaymentAccounts"] = "Payments_Accounts", ["BillOfExchange"] = "Payments_BillOfExchange", ["JournalEntryLines"] = "JournalEntries_Lines",
            ["BillOfExchangeTransactionLines"] = "BillOfExchangeTransaction_Lines", ["BillOfExchangeTransDeposits"] = "BillOfExchangeTrans_Deposits"
        };

        private (HttpStatusCode, object) Lancar(string recurso, HttpListenerRequest pedido, string empresa)
        {
            var company = Conectar(empresa);
            var objeto = (ObjetoDoSap)company.GetBusinessObject(ObjetosDoDi[recurso]);
            foreach (var campo in Corpo(pedido))
                if (campo.Value.ValueKind == JsonValueKind.Array || campo.Value.ValueKind == JsonValueKind.Object)
                    objeto.Valores.Grupos[GruposDoDi.TryGetValue(campo.Key, out var grupo) ? grupo : campo.Key] =
                        (campo.Value.ValueKind == JsonValueKind.Array ? campo.Value.EnumerateArray().ToList() : new List<JsonElement> { campo.Value })
                        .Select(Campos).ToList();
                else
                    objeto.Valores.Cabecalho[campo.Key] = ValorDoCampo(campo.Value);
            RegrasDoServiceLayer(recurso, objeto.Valores);

            var extrato = objeto as BankPages;
            if ((extrato?.Add() ?? objeto.Add()) != 0)
                return Erro(HttpStatusCode.BadRequest, company.GetLastErrorDescription());
            var chaves = objeto.Valores.Cabecalho;
            return (HttpStatusCode.Created, extrato != null ? new { extrato.AccountCode, extrato.Sequence, BankCode = extrato.Sequence }
                : recurso == "JournalEntries" ? new { JdtNum = chaves["JdtNum"], Number = chaves["Number"] }
                : recurso == "BillOfExchangeTransactions" ? new { BoeKey = chaves["AbsEntry"] }
                : (object)new { DocEntry = chaves["DocEntry"], DocNum = chaves["DocNum"] });
        }

        /// <summary>
        /// What the Service Layer does for a post and the DI API's objects do not: a paid document's
        /// discount not sent is 0 (DcntSum); a journal entry is posted open (BtfStatus O), and its dates
        /// sent empty (0001-01-01, as the add-on sends a date it did not set) or not sent, on the entry
        /// (TaxDate, DueDate) or its lines (ReferenceDate1, TaxDate, DueDate), are its posting date
        /// (ReferenceDate).
        /// </summary>
        private static void RegrasDoServiceLayer(string recurso, ValoresDoObjeto valores)
        {
            List<Dictionary<string, object>> Linhas(string grupo) => valores.Grupos.TryGetValue(grupo, out var linhas) ? linhas : new List<Dictionary<string, object>>();
            foreach (var documento in Linhas("Payments_Invoices"))
                documento["TotalDiscount"] = ObjetoDoSap.Campo(documento, "TotalDiscount") ?? 0m;
            if (recurso != "JournalEntries")
                return;

            var lancamento = ObjetoDoSap.Campo(valores.Cabecalho, "ReferenceDate");
            void Datar(Dictionary<string, object> campos, params string[] nomes)
            {
                foreach (var nome in nomes)
                    if (!(ObjetoDoSap.Campo(campos, nome) is DateTime data && data > DateTime.MinValue))
                        campos[nome] = lancamento;
            }

            Datar(valores.Cabecalho, "TaxDate", "DueDate");
            foreach (var linha in Linhas("JournalEntries_Lines"))
                Datar(linha, "ReferenceDate1", "TaxDate", "DueDate");
            valores.Cabecalho["BtfStatus"] = "O";
        }

        // A line's fields (its nested collections aside), each as ValorDoCampo gives it.
        private static Dictionary<string, object> Campos(JsonElement linha) =>
            linha.EnumerateObject().Where(c => c.Value.ValueKind != JsonValueKind.Object && c.Value.ValueKind != JsonValueKind.Array)
                .ToDictionary(c => c.Name, c => ValorDoCampo(c.Value), StringComparer.OrdinalIgnoreCase);

        // A property's value as the DI object holds it: a number as decimal, a date (yyyy-MM-dd, with or
        // without its time) as DateTime, the rest as its text.
        private static object ValorDoCampo(JsonElement valor) =>
            valor.ValueKind == JsonValueKind.Null ? null
                : valor.ValueKind == JsonValueKind.Number ? decimal.Parse(valor.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture)
                : DateTime.TryParseExact(valor.ToString(), new[] { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss" }, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out var data) ? data : (object)valor.ToString();
    }
}
