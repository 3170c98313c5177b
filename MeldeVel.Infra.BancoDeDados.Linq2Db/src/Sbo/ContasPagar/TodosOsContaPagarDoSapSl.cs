/*
 * Writes outgoing payments to the ERP through the Service Layer and reads them back from the
 * company database through linq2db. Incluir posts a JSON body built by ObterJson, waits for the
 * reply, finds the new row by DocNum and document date, copies its internal number into the
 * caller's object, and then rewrites the generated journal entry's form item and cost centres; if
 * that second step fails the payment is cancelled. Atualizar reads the stored payment first so
 * ObterJson can compare against it. Every asynchronous call is blocked on with Wait.
 */
using B1SLayer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar
{
    /// <summary>
    /// Repository for outgoing payments through the Service Layer: reads them through linq2db from
    /// the company database and creates, updates or cancels them through the "VendorPayments"
    /// entity, with the fields of ConversaoContasAPagarEmXml.
    /// </summary>
    public class TodosOsContaPagarDoSapSl : Repositorio<ContaPagar>, ITodosOsContaPagarDoSap
    {
        /// <summary>
        /// Service Layer entity name, also the base of the keyed paths VendorPayments(n) and
        /// VendorPayments(n)/Cancel.
        /// </summary>
        private const string Recurso = "VendorPayments";
        /// <summary>
        /// Document type id of journal entry installments: ObterTipoNota maps it to
        /// it_JournalEntry, and PreencherNotas sends DocLine instead of TotalDiscount for it.
        /// </summary>
        private const int TipoLancamentoContabil = 30;
        /// <summary>
        /// Supplies CompanyDb whenever no EmpresaLocal database is given.
        /// </summary>
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IServiceLayerApi _serviceLayerApi;
        /// <summary>
        /// Used only after creation, to read and rewrite the journal entry the payment generated.
        /// </summary>
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        /// <summary>
        /// Resolves the accounts of that journal entry's lines to read EhReleventeFluxoCaixa.
        /// </summary>
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;

        public TodosOsContaPagarDoSapSl(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao, IServiceLayerApi serviceLayerApi,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, ITodasAsContaContabilDoSap todasAsContaContabilDoSap, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
            _serviceLayerApi = serviceLayerApi;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        /// <summary>
        /// Only DocNum is read from the Service Layer response; the payment is then read again from
        /// the database by number and document date.
        /// </summary>
        private sealed class ContaPagarSapSl
        {
            public int DocNum { get; set; }
        }

        /// <summary>
        /// Looks up by NumeroInterno, the key the Service Layer paths also use; returns null when
        /// absent.
        /// </summary>
        public ContaPagar ObterPor(int contaPagarId, EmpresaLocal empresaLocal = null)
        {
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, db => ObterTabela(db).FirstOrDefault(x => x.NumeroInterno == contaPagarId));
        }

        public List<ContaPagar> ObterPor(List<int> contaPagarIds, EmpresaLocal empresaLocal = null)
        {
            // Returns the payments whose NumeroInterno is in the list, read in one query from the
            // chosen database.
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, db => ObterTabela(db).Where(x => contaPagarIds.Contains(x.NumeroInterno)).ToList());
        }

        /// <summary>
        /// Used right after a post, since the reply carries only DocNum; matching on both the
        /// number and DataDoDocumento narrows the lookup to the payment just created.
        /// </summary>
        private ContaPagar ObterPorNumero(int numeroDocumento, DateTime dataDoDocumento, EmpresaLocal empresaLocal)
        {
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb,
                db => ObterTabela(db).FirstOrDefault(x => x.NumeroDocumento == numeroDocumento && x.DataDoDocumento == dataDoDocumento));
        }

        public void Incluir(ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            try
            {
                // The body is built with no stored copy and ehAtualizacao false, so the
                // creation-only fields PaymentType, DocObjectCode and PaymentPriority are
                // included.
                var resultado = _serviceLayerApi.ObterServiceLayer().Request(Recurso).PostAsync<ContaPagarSapSl>(ObterJson(contaPagar, null, false));
                // Wait blocks until the reply arrives; a failed request surfaces as an
                // AggregateException, which ObterMensagemExcessao unwraps.
                resultado.Wait();

                // TaxDate was sent from DataDoDocumento, so the same date is used here to find the
                // new row; a missing row also ends in the catch below.
                var contaPagarCriada = ObterPorNumero(resultado.Result.DocNum, contaPagar.DataDoDocumento, empresaLocal)
                    ?? throw new Exception($"Documento {resultado.Result.DocNum} não encontrado no Sap!");
                contaPagar.NumeroDocumento = contaPagarCriada.NumeroInterno;
                // NumeroInterno is what Cancelar and AtualizarItemFormularioLcmCasoNecessario use
                // to address the payment, so it must be set before the second try block runs.
                contaPagar.NumeroInterno = contaPagarCriada.NumeroInterno;
            }
            catch (Exception ex)
            {
                // The readable message is stored on the caller's object and rethrown as a plain
                // Exception with the same text.
                contaPagar.MensagemExcessao = ObterMensagemExcessao(ex);
                throw new Exception(contaPagar.MensagemExcessao);
            }

            try
            {
                // Runs only after the payment exists, so any failure here is handled by cancelling
                // it rather than leaving it half done.
                AtualizarItemFormularioLcmCasoNecessario(contaPagar, empresaLocal);
            }
            catch
            {
                // The payment already exists in the ERP: it is cancelled, so no payment stays
                // without the journal entry's form item.
                Cancelar(contaPagar, empresaLocal);
                // Rethrows the original error with its stack once the payment is cancelled; if
                // Cancelar itself throws, that exception replaces it.
                throw;
            }
        }

        public void Atualizar(ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            // The stored copy gives ObterJson its comparison values; a missing payment stops here
            // before any request is sent.
            var contaPagarAntiga = ObterPor(contaPagar.NumeroInterno, empresaLocal)
                ?? throw new Exception($"Documento {contaPagar.NumeroInterno} não encontrado no Sap!");

            // ehAtualizacao true leaves out the creation-only fields; the PATCH addresses
            // VendorPayments(NumeroInterno) and blocks until done.
            _serviceLayerApi.ObterServiceLayer().Request($"{Recurso}({contaPagar.NumeroInterno})").PatchAsync(ObterJson(contaPagar, contaPagarAntiga, true)).Wait();
        }

        public void Cancelar(ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            // Posts with no body to the entity's Cancel action for NumeroInterno and blocks until
            // it finishes.
            _serviceLayerApi.ObterServiceLayer().Request($"{Recurso}({contaPagar.NumeroInterno})/Cancel").PostAsync().Wait();
        }

        /// <summary>
        /// An AggregateException from Wait gives its first inner exception's message, an
        /// SLException the message in its error details, anything else its own message; the first
        /// two yield null when the inner list or the details are missing.
        /// </summary>
        private static string ObterMensagemExcessao(Exception ex)
        {
            switch (ex)
            {
                case AggregateException ae:
                    return ae.InnerExceptions.FirstOrDefault()?.Message;
                case SLException sl:
                    return sl.ErrorDetails?.Message?.Value;
                default:
                    return ex.Message;
            }
        }

        private void AtualizarItemFormularioLcmCasoNecessario(ContaPagar contaAPagar, EmpresaLocal empresaLocal)
        {
            // A null payment or an ItemDeFormulario of zero or less leaves the journal entry
            // untouched.
            if (contaAPagar == null || contaAPagar.ItemDeFormulario <= 0) return;

            // The payment is read again for the TransId of the journal entry the ERP generated.
            var contaPagar = ObterPor(contaAPagar.NumeroInterno, empresaLocal);
            // TransacaoId of the freshly read payment identifies the journal entry the ERP
            // generated for it.
            var lancamento = _todosOsLancamentoContabilDoSap.ObterPor(contaPagar.TransacaoId, true, empresaLocal);
            // Both sides of every line are collected, e.g. lines with accounts A/B and B/A give
            // [A, B, B, A], and the whole list is resolved in one lookup.
            var contasContabeis = lancamento.Linhas.Select(x => x.ContaContabil).ToList();
            contasContabeis.AddRange(lancamento.Linhas.Select(x => x.ContaContrapartida));
            var contasContabilDoSaps = _todasAsContaContabilDoSap.ObterPor(contasContabeis);

            // Edits go to the result of Copy2, and the unedited lancamento is passed beside it to
            // Atualizar.
            var lancamentoAtualizado = lancamento.Copy2();
            lancamentoAtualizado.Linhas.ForEach(l =>
            {
                var contaContabilDoSap = contasContabilDoSaps.FirstOrDefault(x => x.Codigo == l.ContaContabil);
                // Only lines whose own account is flagged EhReleventeFluxoCaixa get the payment's
                // form item; a line whose account was not found keeps its value.
                if (contaContabilDoSap != null && contaContabilDoSap.EhReleventeFluxoCaixa)
                {
                    l.ItemDeFormularioPadrao = contaAPagar.ItemDeFormulario;
                }

                // A line tied by DocumentoId to one of the payment's installments takes that
                // installment's five dimensions as cost centres; the first matching installment
                // wins.
                var parcela = contaAPagar.Parcelas.FirstOrDefault(p => p.DocumentoId == l.DocumentoId);
                if (parcela != null)
                {
                    l.CentroDeCusto = parcela.Dimensao1;
                    l.CentroDeCusto2 = parcela.Dimensao2;
                    l.CentroDeCusto3 = parcela.Dimensao3;
                    l.CentroDeCusto4 = parcela.Dimensao4;
                    l.CentroDeCusto5 = parcela.Dimensao5;
                }
            });

            _todosOsLancamentoContabilDoSap.Atualizar(lancamentoAtualizado, lancamento, empresaLocal);
        }

        private JsonObject ObterJson(ContaPagar contaPagar, ContaPagar contaPagarDb, bool ehAtualizacao)
        {
            // A null stored copy becomes a blank ContaPagar, so every AddNew call below always has
            // an object to compare with.
            contaPagarDb = contaPagarDb ?? new ContaPagar();
            var json = new JsonObject();
            // These three fixed values go only into a creation body.
            if (!ehAtualizacao)
            {
                json.AddNew("PaymentType", "bopt_None");
                json.AddNew("DocObjectCode", "bopot_OutgoingPayments");
                json.AddNew("PaymentPriority", "bopp_Priority_6");
            }

            // DocType is added without a stored value; an unsupported TipoDeObjeto throws here,
            // before any request is made.
            json.AddNew("DocType", contaPagar, x => ObterTipoDocumento(x.TipoDeObjeto));
            json.AddNew("CardCode", contaPagar, contaPagarDb, x => x.CodigoDoParceiro);
            json.AddNew("CardName", contaPagar, contaPagarDb, x => x.NomeDoParceiro);
            json.AddNew("DocDate", contaPagar, contaPagarDb, x => x.DataDeLancamento);
            json.AddNew("TaxDate", contaPagar, contaPagarDb, x => x.DataDoDocumento);
            json.AddNew("DueDate", contaPagar, contaPagarDb, x => x.DataDeVencimento);
            json.AddNew("ProjectCode", contaPagar, contaPagarDb, x => x.Projeto);
            json.AddNew("BPLID", contaPagar, contaPagarDb, x => x.CodigoDaFilial);
            json.AddNew("JournalRemarks", contaPagar, contaPagarDb, x => x.ObervacoesDoDiario);
            json.AddNew("AttachmentEntry", contaPagar, contaPagarDb, x => x.AnexoId);

            // The document currency goes only when the transfer carries none.
            if (!string.IsNullOrEmpty(contaPagar.Moeda) && string.IsNullOrEmpty(contaPagar.Transferencia?.Moeda))
            {
                json.AddNew("DocCurrency", contaPagar, contaPagarDb, x => x.Moeda);
                if (contaPagar.TaxaMoeda > decimal.Zero) json.AddNew("DocRate", contaPagar, contaPagarDb, x => x.TaxaMoeda);
            }

            // Cash needs both a positive amount and a cash account.
            if (contaPagar.ValorPagamentoDinheiro > decimal.Zero && !string.IsNullOrEmpty(contaPagar.ContaContabilDinheiro))
            {
                json.AddNew("CashAccount", contaPagar, contaPagarDb, x => x.ContaContabilDinheiro);
                json.AddNew("CashSum", contaPagar, contaPagarDb, x => x.ValorPagamentoDinheiro);
            }

            // A null Transferencia counts as zero, so the transfer block runs only for a transfer
            // with a positive ValorTotal.
            if ((contaPagar.Transferencia?.ValorTotal ?? decimal.Zero) > decimal.Zero)
            {
                var transferencia = contaPagar.Transferencia;
                // A stored payment without a transfer is compared against a blank one.
                var transferenciaDb = contaPagarDb.Transferencia ?? new ContaPagarTransferencia();
                json.AddNew("TransferAccount", transferencia, transferenciaDb, x => x.ContaContabil);
                json.AddNew("TransferSum", transferencia, transferenciaDb, x => x.ValorTotal);
                json.AddNew("TransferDate", transferencia, transferenciaDb, x => x.DataTransferencia);
                json.AddNew("TransferReference", transferencia, transferenciaDb, x => x.Referencia);
                // A transfer currency sets DocCurrency here; the currency block above skips it in
                // exactly that case, so the key is added once.
                if (!string.IsNullOrEmpty(transferencia.Moeda)) json.AddNew("DocCurrency", transferencia, transferenciaDb, x => x.Moeda);
                if (transferencia.TaxaMoeda > decimal.Zero) json.AddNew("DocRate", transferencia, transferenciaDb, x => x.TaxaMoeda);
            }

            // Boleto, cheques and invoices follow the header; the account block is added only for
            // payments of type ContaPagarConta.
            PreencherBoleto(json, contaPagar, contaPagarDb);
            PreencherCheque(json, contaPagar, contaPagarDb);
            if (contaPagar.TipoDeObjeto == ContaPagarTipoEnum.ContaPagarConta) PreencherPagamentoPorConta(json, contaPagar, contaPagarDb);
            PreencherNotas(json, contaPagar, contaPagarDb);
            return json;
        }

        /// <summary>
        /// Maps the payment type to the Service Layer DocType name; any other enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string ObterTipoDocumento(ContaPagarTipoEnum contaPagarTipoEnum)
        {
            switch (contaPagarTipoEnum)
            {
                case ContaPagarTipoEnum.ContaPagarCliente:
                    return "rCustomer";
                case ContaPagarTipoEnum.ContaPagarConta:
                    return "rAccount";
                case ContaPagarTipoEnum.ContaPagarFornecedor:
                    return "rSupplier";
                default:
                    throw new ArgumentOutOfRangeException(nameof(contaPagarTipoEnum), contaPagarTipoEnum, null);
            }
        }

        /// <summary>
        /// The bill of exchange and its amount go only when a Boleto with a positive value exists,
        /// each field only when it differs from the stored one.
        /// </summary>
        private void PreencherBoleto(JsonObject json, ContaPagar contaPagar, ContaPagar contaPagarDb)
        {
            if ((contaPagar?.Boleto?.ValorPagamento ?? decimal.Zero) <= decimal.Zero) return;

            var boleto = contaPagar.Boleto;
            // A stored payment without a Boleto is compared against a blank one.
            var boletoDb = contaPagarDb?.Boleto ?? new ContaPagarBoleto();
            var billOfExchange = new JsonObject();
            billOfExchange.AddNew("PaymentMethodCode", boleto, boletoDb, x => x.FormaDePagamento);
            // Remarks are cut by MaxLength(250) before being compared and sent.
            billOfExchange.AddNew("Remarks", boleto, boletoDb, x => x.Observacoes.MaxLength(250));
            billOfExchange.AddNew("BPBankCountry", boleto, boletoDb, x => x.PaisDoBanco);
            billOfExchange.AddNew("BPBankCode", boleto, boletoDb, x => x.CodigoDoBanco);
            billOfExchange.AddNew("BPBankAct", boleto, boletoDb, x => x.ContaCorrente);
            billOfExchange.AddNew("BillOfExchangeDueDate", boleto, boletoDb, x => x.DataPagamento);
            // The nested object is attached only when at least one field went into it, while the
            // amount is added at top level by its own call.
            if (billOfExchange.Count > 0) json.Add("BillOfExchange", billOfExchange);

            json.AddNew("BillOfExchangeAmount", boleto, boletoDb, x => x.ValorPagamento);
        }

        private void PreencherCheque(JsonObject json, ContaPagar contaPagar, ContaPagar contaPagarDb)
        {
            // A null or empty cheque list sends no PaymentChecks at all.
            if (contaPagar?.Cheques == null || !contaPagar.Cheques.Any()) return;

            var cheques = new JsonArray();
            foreach (var cheque in contaPagar.Cheques)
            {
                // A stored cheque is the one with the same bank, account, branch, number and
                // ledger account.
                var chequeDb = contaPagarDb?.Cheques?.FirstOrDefault(c => c.CodigoDoBanco == cheque.CodigoDoBanco && c.ContaCorrente == cheque.ContaCorrente &&
                    c.Agencia == cheque.Agencia && c.NumeroCheque == cheque.NumeroCheque && c.ContaContabil == cheque.ContaContabil) ?? new ContaPagarCheque();
                var jsonCheque = new JsonObject();
                jsonCheque.AddNew("BankCode", cheque, chequeDb, x => x.CodigoDoBanco);
                jsonCheque.AddNew("AccounttNum", cheque, chequeDb, x => x.ContaCorrente);
                jsonCheque.AddNew("CountryCode", cheque, chequeDb, x => x.PaisDoBanco);
                jsonCheque.AddNew("Branch", cheque, chequeDb, x => x.Agencia);
                jsonCheque.AddNew("DueDate", cheque, chequeDb, x => x.DataVencimento);
                jsonCheque.AddNew("Details", cheque, chequeDb, x => x.Observacao);
                jsonCheque.AddNew("CheckAccount", cheque, chequeDb, x => x.ContaContabil);
                jsonCheque.AddNew("CheckSum", cheque, chequeDb, x => x.Valor);
                jsonCheque.AddNew("ManualCheck", cheque, chequeDb, x => x.ChequeManual);
                // The number goes only for manual cheques; otherwise the ERP gives it.
                if (cheque.ChequeManual) jsonCheque.AddNew("CheckNumber", cheque, chequeDb, x => x.NumeroCheque);
                // A cheque with no fields to send is dropped, and PaymentChecks is left out when
                // none remain.
                if (jsonCheque.Count > 0) cheques.Add(jsonCheque);
            }

            if (cheques.Count > 0) json.Add("PaymentChecks", cheques);
        }

        /// <summary>
        /// ValorPagamentoDinheiro feeds both SumPaid and GrossAmount, and the five cost centres
        /// become ProfitCenter to ProfitCenter5; the single object is sent inside a one-element
        /// list.
        /// </summary>
        private void PreencherPagamentoPorConta(JsonObject json, ContaPagar contaPagar, ContaPagar contaPagarDb)
        {
            var conta = new JsonObject();
            conta.AddNew("AccountCode", contaPagar, contaPagarDb, x => x.ContaContabil);
            conta.AddNew("SumPaid", contaPagar, contaPagarDb, x => x.ValorPagamentoDinheiro);
            conta.AddNew("GrossAmount", contaPagar, contaPagarDb, x => x.ValorPagamentoDinheiro);
            conta.AddNew("ProfitCenter", contaPagar, contaPagarDb, x => x.CentroDeCusto);
            conta.AddNew("ProfitCenter2", contaPagar, contaPagarDb, x => x.CentroDeCusto2);
            conta.AddNew("ProfitCenter3", contaPagar, contaPagarDb, x => x.CentroDeCusto3);
            conta.AddNew("ProfitCenter4", contaPagar, contaPagarDb, x => x.CentroDeCusto4);
            conta.AddNew("ProfitCenter5", contaPagar, contaPagarDb, x => x.CentroDeCusto5);
            if (conta.Count > 0) json.Add("PaymentAccounts", new List<JsonObject> { conta });
        }

        private void PreencherNotas(JsonObject json, ContaPagar contaPagar, ContaPagar contaPagarDb)
        {
            if (contaPagar?.Parcelas == null || !contaPagar.Parcelas.Any()) return;

            var notas = new JsonArray();
            // Installments go out sorted by DocumentoId and then ParcelaId, e.g. (18,2), (13,1),
            // (18,1) are sent as (13,1), (18,1), (18,2).
            foreach (var parcela in contaPagar.Parcelas.OrderBy(c => c.DocumentoId).ThenBy(c => c.ParcelaId))
            {
                // The stored installment is the one with the same DocumentoId and ParcelaId pair,
                // or a blank one when the pair is new.
                var parcelaDb = contaPagarDb?.Parcelas?.FirstOrDefault(c => c.DocumentoId == parcela.DocumentoId && c.ParcelaId == parcela.ParcelaId) ?? new ContaPagarParcela();
                var nota = new JsonObject();
                nota.AddNew("DocEntry", parcela, parcelaDb, x => x.DocumentoId);
                // InvoiceType has no stored counterpart and is added with the name ObterTipoNota
                // maps.
                nota.AddNew("InvoiceType", ObterTipoNota(parcela));
                nota.AddNew("InstallmentId", parcela, parcelaDb, x => x.ParcelaId);
                nota.AddNew("SumApplied", parcela, parcelaDb, x => x.ValorTotalDocumento);
                nota.AddNew("PaidSum", parcela, parcelaDb, x => x.ValorTotalPagamento);
                nota.AddNew("DistributionRule", parcela, parcelaDb, x => x.Dimensao1);
                nota.AddNew("DistributionRule2", parcela, parcelaDb, x => x.Dimensao2);
                nota.AddNew("DistributionRule3", parcela, parcelaDb, x => x.Dimensao3);
                nota.AddNew("DistributionRule4", parcela, parcelaDb, x => x.Dimensao4);
                nota.AddNew("DistributionRule5", parcela, parcelaDb, x => x.Dimensao5);
                // AppliedFC and AppliedSys go only for a positive ValorAplicado, with AppliedSys
                // taking the document total.
                if (parcela.ValorAplicado > decimal.Zero)
                {
                    nota.AddNew("AppliedFC", parcela, parcelaDb, x => x.ValorAplicado);
                    nota.AddNew("AppliedSys", parcela, parcelaDb, x => x.ValorTotalDocumento);
                }

                // A journal entry's row goes with its line (the installment id) instead of the
                // discount.
                if (parcela.TipoDocumentoId == TipoLancamentoContabil)
                    nota.AddNew("DocLine", parcela.ParcelaId);
                else
                    nota.AddNew("TotalDiscount", parcela, parcelaDb, x => x.ValorDoDesconto);

                // User fields are added as key/value pairs after the fixed keys, with no stored
                // value to compare.
                foreach (var campoUsuario in parcela.CamposDeUsuario) nota.AddNew(campoUsuario.Key, campoUsuario.Value);
                if (nota.Count > 0) notas.Add(nota);
            }

            // PaymentInvoices is left out when no installment produced any field.
            if (notas.Count > 0) json.Add("PaymentInvoices", notas);
        }

        /// <summary>
        /// An unknown document type gives an empty invoice type.
        /// </summary>
        private string ObterTipoNota(ContaPagarParcela parcela)
        {
            // Each document type id maps to the name in its case; the journal entry id comes from
            // TipoLancamentoContabil, so PreencherNotas and this switch test the same value.
            switch (parcela.TipoDocumentoId)
            {
                case -2:
                    return "it_OpeningBalance";
                case 13:
                    return "it_Invoice";
                case 18:
                    return "it_PurchaseInvoice";
                case 14:
                    return "it_CredItnote";
                case 19:
                    return "it_PurchaseCreditNote";
                case 204:
                    return "it_PurchaseDownPayment";
                case TipoLancamentoContabil:
                    return "it_JournalEntry";
                default:
                    return string.Empty;
            }
        }
    }
}
