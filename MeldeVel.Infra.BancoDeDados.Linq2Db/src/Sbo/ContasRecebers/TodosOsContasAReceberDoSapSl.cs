/*
 * Records incoming payments in SAP Business One. Reads go through the base Repositorio tables on
 * the chosen company database, and writes go through the Service Layer "IncomingPayments"
 * resource. Incluir resolves the card accounts and builds the request body with ObterJson and its
 * Preencher helpers. It posts the body and blocks until the reply arrives, then reads the new row
 * back by number and date to copy its keys onto the entity. After that it may restamp the
 * generated journal entry with the payment's form item. Failures are split into a code and a
 * message, and budget warnings can be swallowed when the general parameter allows it.
 */
using B1SLayer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers
{
    /// <summary>
    /// Repository for ContaReceber. Lookups use the Linq2Db table from the base class, while
    /// Incluir and Cancelar talk to the Service Layer instead of writing rows directly.
    /// </summary>
    public class TodosOsContasAReceberDoSapSl: Repositorio<ContaReceber>, ITodosOsContasAReceberDoSap
    {
        /// <summary>
        /// Supplies the default company database name whenever a caller passes no EmpresaLocal.
        /// </summary>
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IServiceLayerApi _serviceLayerApi;
        /// <summary>
        /// Tells ObterJson whether the SAP release allows the longer journal remark.
        /// </summary>
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly ITodosOsSboCartaoDeCredito _todosOsSboCartaoDeCredito;
        /// <summary>
        /// Read once in the constructor and kept for the repository's lifetime, so later parameter
        /// changes are not seen by this instance; ValidaMensagemOrcamento treats a null here as "do
        /// not ignore budget messages".
        /// </summary>
        private readonly ParametroGeral _parametroGeral;
        /// <summary>
        /// Used after creation to load and rewrite the journal entry the payment produced.
        /// </summary>
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;

        public TodosOsContasAReceberDoSapSl
        (
            IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao, IServiceLayerApi serviceLayerApi, ITodosSboVersion todosSboVersion, ITodosOsSboCartaoDeCredito todosOsSboCartaoDeCredito,
            ITodosOsParametrosGerais todosOsParametrosGerais, MapeamentoCache mapeamentoCache, ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, ITodasAsContaContabilDoSap todasAsContaContabilDoSap) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
            _serviceLayerApi = serviceLayerApi;
            _todosSboVersion = todosSboVersion;
            _todosOsSboCartaoDeCredito = todosOsSboCartaoDeCredito;
            // Obter is called here, not per request, so every Incluir on this instance uses the
            // same snapshot of the general parameters.
            _parametroGeral = todosOsParametrosGerais.Obter();
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
        }
        
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        /// <summary>
        /// Returns the first row whose NumeroInterno equals docEntry, or null when none matches.
        /// </summary>
        public ContaReceber ObterPor(int docEntry, EmpresaLocal empresaLocal = null)
        {
            // An explicit EmpresaLocal wins; with null, or with a null BancoDeDados, the connected
            // company database is used.
            return Executar(empresaLocal?.BancoDeDados??_empresaDoSapConectada.CompanyDb, (db) =>
            {
                var queryable = ObterTabela(db);
                return queryable.FirstOrDefault(x => x.NumeroInterno == docEntry);
            });
        }

        /// <summary>
        /// Target type for the POST reply; only DocNum is read from it, and Incluir uses that
        /// number to find the created row.
        /// </summary>
        private sealed class ContaRecerSapSl
        {
            public int DocNum { get; set; }
        }

        /// <summary>
        /// Creates the payment through the Service Layer and fills NumeroInterno, TransacaoId and
        /// DocNumero back onto the entity. Budget warnings may end the call without an exception
        /// but with zeroed keys, so callers must check NumeroInterno as well as catching.
        /// </summary>
        public void Incluir(ContaReceber contaReceber, EmpresaLocal empresaLocal = null)
        {
            try
            {
                //Obter cartoes de credito
                var cartaoLinhaId = 0;
                // Distinct card ids, so a card used on several lines is looked up once.
                var cartoesDeCreditoIds = contaReceber.CartoesCredito.GroupBy(x => x.CartaoId).Select(x => x.Key).ToList();
                // With no card lines the lookup is skipped and an empty list keeps the loop below
                // harmless.
                var cartoes = cartoesDeCreditoIds.Any()? _todosOsSboCartaoDeCredito.ObterPor(cartoesDeCreditoIds) : new List<SboCartaoDeCredito>();

                //Preencher LinhaId e Conta Contabil dos cartoes
                foreach (var contaReceberCartao in contaReceber.CartoesCredito)
                {
                    var cartao = cartoes.FirstOrDefault(x => x.Codigo == contaReceberCartao.CartaoId);
                    // An unknown card id aborts before anything is posted; the exception goes
                    // through the catch below like any other failure.
                    if (cartao == null)
                    {
                        throw new Exception($"Cartão de codigo [{contaReceberCartao.CartaoId}] não encontrado no SAP");
                    }

                    // Lines are renumbered 0, 1, 2… in list order, e.g. three card lines get
                    // LinhaId 0, 1 and 2. PreencherCartaoDeCredito sorts and matches on these ids,
                    // so this must run before ObterJson.
                    contaReceberCartao.LinhaId = cartaoLinhaId;
                    contaReceberCartao.CreditAcct = cartao.ContaContabil;
                    cartaoLinhaId++;
                }

                // ObterJson also truncates ObservacaoDiario on the entity itself, so the caller
                // sees the shortened text afterwards.
                var recCacelamentoSl = ObterJson(contaReceber);
                
                var slConnection = _serviceLayerApi.ObterServiceLayer();
                var slRequest = slConnection.Request("IncomingPayments");
                // Wait blocks the thread; a failure here is rethrown wrapped in an
                // AggregateException, which ObterMensagemExcessao unwraps.
                var slResult = slRequest.PostAsync<ContaRecerSapSl>(recCacelamentoSl);
                slResult.Wait();

                // Only DocNum comes back from the reply, so the full row has to be read from the
                // database next.
                var contaReceberSap = slResult.Result;
                // The row is matched by document number plus DataDocumento, the same value sent as
                // TaxDate, so both must agree with what SAP stored.
                var contaReceberCriada = ObterPorNumero(contaReceberSap.DocNum, contaReceber.DataDocumento, empresaLocal);
                contaReceber.NumeroInterno = contaReceberCriada.NumeroInterno;
                contaReceber.TransacaoId = contaReceberCriada.TransacaoId;
                // DocNumero is set from NumeroInterno, not from the DocNum in the reply; Cancelar
                // builds its URL from DocNumero.
                contaReceber.DocNumero = contaReceberCriada.NumeroInterno;
                AtualizarItemFormularioLcmCasoNecessario(contaReceber, empresaLocal); // Para relacionar a conta a receber com o lançamento contabil que esta sendo gerado
                //permitir mensagens definidas em parametros e ignorar por aqui
            }
            catch (Exception ex)
            {
                // Every failure in the try, including the card check and the read-back, is mapped
                // here.
                var (erro, mensagem) = ObterMensagemExcessao(ex);
                switch (erro)
                {
                    // erro is the HResult as text, so this branch is taken only when that value is
                    // -10.
                    case "-10":
                        // Without a recognised budget message, or with ignoring turned off, break
                        // falls through to the generic error path below.
                        if (!ValidaMensagemOrcamento(mensagem))
                        {
                            break;
                        }
                        // The warning is accepted as a soft outcome: keys are zeroed, the message
                        // is kept on the entity, and the method returns without throwing.
                        contaReceber.DocNumero = 0;
                        contaReceber.NumeroInterno = 0;
                        contaReceber.MensagemExcessao = mensagem;
                        return;
                }
                // Code and message are stored on the entity before rethrowing, and the new
                // Exception carries only the message, so the original exception type and stack are
                // not passed on.
                contaReceber.CodigoDoErro = Convert.ToInt32(erro.SomenteNumeros());
                contaReceber.MensagemExcessao = mensagem;
                throw new Exception(mensagem);
            }
        }

        /// <summary>
        /// Returns the HResult as text and a message shaped "HResult-text". AggregateException is
        /// checked first because Wait wraps Service Layer failures. The first inner exception
        /// supplies both parts, and both come out null-based when there is none. A direct
        /// SLException takes its text from ErrorDetails.Message.
        /// </summary>
        private static (string erro, string mensagem) ObterMensagemExcessao(Exception ex)
        {
            var mensagem = "";
            switch (ex)
            {
                case AggregateException ae:
                    mensagem = "{0}-{1}".Fmt(ae.InnerExceptions.FirstOrDefault()?.HResult, ae.InnerExceptions.FirstOrDefault()?.Message);
                    return (ae.InnerExceptions.FirstOrDefault()?.HResult.ToString(), mensagem);
                case SLException ae:
                    mensagem = "{0}-{1}".Fmt(ae.HResult, ae.ErrorDetails.Message);
                    return (ae.HResult.ToString(), mensagem);
                default:
                    mensagem = "{0}-{1}".Fmt(ex.HResult, ex.Message);
                    return (ex.HResult.ToString(), mensagem);
            }
        }

        /// <summary>
        /// Finds the row with this DocNumero and this exact DataDocumento on the selected database,
        /// or null when none matches.
        /// </summary>
        private ContaReceber ObterPorNumero(int docNumero, DateTime dataDocumento, EmpresaLocal empresaLocal = null)
        {
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, (db) =>
            {
                var queryable = ObterTabela(db);
                return queryable.FirstOrDefault(x => x.DocNumero == docNumero && x.DataDocumento == dataDocumento);
            });
        }

        /// <summary>
        /// Builds the IncomingPayments body. contaReceberDb defaults to an empty ContaReceber so
        /// the overloads that take a second object always have one; Incluir never passes it, so the
        /// defaults always apply there.
        /// </summary>
        private JsonObject ObterJson(ContaReceber contaReceber, ContaReceber contaReceberDb = null, bool ehAtualizacao = false)
        {
            if (contaReceberDb == null) contaReceberDb = new ContaReceber();
            // The length limit depends on the release: for example, a 120-character remark is cut
            // to 50 on 9.x and kept whole on 10.x.
            var ehSap10OuSuperior = _todosSboVersion.EhSap10OuSuperior();
            //Campo observacao do 101 no sap 9.x esta limitado a 50 caracteres e no sap 10.x a 254 caracteres
            contaReceber.ObservacaoDiario = ehSap10OuSuperior? contaReceber.ObservacaoDiario.MaxLength(254): contaReceber.ObservacaoDiario.MaxLength(50);  
            
            var json = new JsonObject();
            //Campos padrão do SBO
            json.AddNew("DocNum", contaReceber, contaReceberDb, x => x.NumeroInterno);
            // ObterTipoObjeto throws for any TipoObjeto other than Cliente, Conta or Fornecedor,
            // so such a payment fails here before any request is sent.
            json.AddNew("DocType", contaReceber, x=>ObterTipoObjeto(x.TipoObjeto));
            json.AddNew("DueDate", contaReceber, contaReceberDb, x => x.DataVencimento);
            json.AddNew("DocDate", contaReceber, contaReceberDb, x => x.DataLancamento);
            json.AddNew("TaxDate", contaReceber, contaReceberDb, x => x.DataDocumento);
            json.AddNew("ProjectCode", contaReceber, contaReceberDb, x => x.Projeto);
            json.AddNew("BPLID", contaReceber, contaReceberDb, x => x.FilialCodigo);
            json.AddNew("JournalRemarks", contaReceber, contaReceberDb, x => x.ObservacaoDiario);
            json.AddNew("DocCurrency", contaReceber, contaReceberDb, x => x.Moeda);
            // These fixed flags are sent only on creation, so an update body leaves the stored
            // values alone.
            if (!ehAtualizacao)
            {
                json.AddNew("HandWritten", "tNO");
                json.AddNew("Printed", "tNO");
                json.AddNew("LocalCurrency", "tNO");
                json.AddNew("SplitTransaction", "tNO");
                json.AddNew("ApplyVAT", "tNO");
                json.AddNew("CurrencyIsLocal", "tNO");
                json.AddNew("Proforma", "tNO");
                json.AddNew("IsPayToBank", "tNO");
                json.AddNew("PaymentPriority", "bopp_Priority_6");
                json.AddNew("PaymentType", "bopt_None");
            }

            // Only partner-type payments carry CardCode and CardName; for Conta the account goes
            // in PaymentAccounts instead.
            var tiposCliente = new List<ContaReceberTipoEnum>() {ContaReceberTipoEnum.Cliente, ContaReceberTipoEnum.Fornecedor};
            if (tiposCliente.Contains(contaReceber.TipoObjeto))
            {
                json.AddNew("CardCode", contaReceber, contaReceberDb, x => x.ParceiroCodigo);
                json.AddNew("CardName", contaReceber, contaReceberDb, x => x.ParceiroNome);
            }

            // Cash is sent only when an account code is present and ValorPago is positive; an
            // amount of 0 means no cash block at all.
            var ehPagamentoPorDinheiro = !string.IsNullOrEmpty(contaReceber.ContaContabil) && contaReceber.ValorPago > 0;

            if (ehPagamentoPorDinheiro)
            {
                // The dedicated cash account wins; when it is empty the general account is used
                // after trimming, e.g. " 1.01.01 " becomes "1.01.01".
                var contaCashAcount = string.IsNullOrEmpty(contaReceber.ContaContabilDinheiro) ? contaReceber.ContaContabil.Trim() : contaReceber.ContaContabilDinheiro;
                json.AddNew("CashAccount", contaCashAcount);
                // ValorPagoDinheiro is preferred when positive; e.g. ValorPagoDinheiro 0 with
                // ValorPago 100 sends CashSum 100.
                json.AddNew("CashSum", contaReceber, contaReceberDb, x=>x.ValorPagoDinheiro > 0 ? x.ValorPagoDinheiro : x.ValorPago);
            }
            
            // A missing transfer or a total of zero or less means no transfer fields are sent.
            var ehTransferencia = (contaReceber.Transferencia?.ValorTotal??0) > 0;

            if (ehTransferencia)
            {
                var transferencia = contaReceber.Transferencia;
                var transferenciaDb = contaReceberDb.Transferencia ?? new ContaAReceberTransferencia();
                
                json.AddNew("TransferAccount", transferencia, transferenciaDb, x => x.ContaContabil);
                json.AddNew("TransferSum", transferencia, transferenciaDb, x => x.ValorTotal);
                json.AddNew("TransferDate", transferencia, transferenciaDb, x => x.DataTransferencia);
                json.AddNew("TransferReference", transferencia, transferenciaDb, x => x.Referencia);
            }
            
            // Each helper adds its own array or fields only when it has lines, so a payment may
            // carry any mix of cash, transfer, card, cheque, account and invoice parts.
            PreencherCartaoDeCredito(json, contaReceber, contaReceberDb);
            PreencherDadosDeCheques(json, contaReceber, contaReceberDb);
            PreencherPagamentoPorConta(json, contaReceber, contaReceberDb);
            PreencherDadosNotas(json, contaReceber, contaReceberDb);

            return json;
        }

        /// <summary>
        /// Adds one PaymentInvoices entry per linked document, pairing each with the stored line
        /// that has the same DocumentoId and ParcelaId. The array is omitted when no entry was
        /// produced.
        /// </summary>
        private void PreencherDadosNotas(JsonObject contaReceberJson, ContaReceber contaReceber, ContaReceber contaReceberDb)
        {
            if (contaReceber?.Notas == null || !contaReceber.Notas.Any()) return;

            var jsonLinhaCartaoIncript = new JsonArray();
            foreach (var linhaNota in contaReceber.Notas)
            {
                // An unmatched line is compared against an empty ContaReceberNota, which is the
                // normal case on creation.
                var linhaNotaDb = contaReceberDb.Notas.FirstOrDefault(c => c.DocumentoId == linhaNota.DocumentoId && c.ParcelaId == linhaNota.ParcelaId) ?? new ContaReceberNota();
                var jsonLinhaNota = new JsonObject();
                jsonLinhaNota.AddNew("DocEntry", linhaNota, linhaNotaDb, x => x.DocumentoId);
                jsonLinhaNota.AddNew("InvoiceType", ObterTipoNota(linhaNota));
                jsonLinhaNota.AddNew("InstallmentId", linhaNota, linhaNotaDb, ObterParcelaId);
                // Purchase documents get no DocLine; every other type does.
                if (!EhDocumentoDeCompra(linhaNota)) jsonLinhaNota.AddNew("DocLine", linhaNota, linhaNotaDb, ObterLinhaDocumento);
                jsonLinhaNota.AddNew("SumApplied", linhaNota, linhaNotaDb, x => x.ValorTotal);
                jsonLinhaNota.AddNew("PaidSum", linhaNota, linhaNotaDb, x => x.ValorPago);
                jsonLinhaNota.AddNew("AppliedFC", linhaNota, linhaNotaDb, x => x.ValorMotantePagamento);
                jsonLinhaNota.AddNew("TotalDiscount", linhaNota, linhaNotaDb, x => x.ValorDesconto);
                // The five distribution rules come from the payment header, so every invoice line
                // carries the same cost centres.
                jsonLinhaNota.AddNew("DistributionRule", contaReceber, contaReceberDb, x => x.CentroDeCusto);
                jsonLinhaNota.AddNew("DistributionRule2", contaReceber, contaReceberDb, x => x.CentroDeCusto2);
                jsonLinhaNota.AddNew("DistributionRule3", contaReceber, contaReceberDb, x => x.CentroDeCusto3);
                jsonLinhaNota.AddNew("DistributionRule4", contaReceber, contaReceberDb, x => x.CentroDeCusto4);
                jsonLinhaNota.AddNew("DistributionRule5", contaReceber, contaReceberDb, x => x.CentroDeCusto5);
                // User fields are copied as raw key and value pairs after the standard fields, so
                // a key equal to a standard name meets that name's AddNew again.
                foreach (var campoUsuario in linhaNota.CamposDeUsuario) jsonLinhaNota.AddNew(campoUsuario.Key, campoUsuario.Value);
                if (jsonLinhaNota.Count > 0)
                {
                    jsonLinhaCartaoIncript.Add(jsonLinhaNota);
                }
            }

            if (jsonLinhaCartaoIncript.Count > 0)
            {
                contaReceberJson.Add("PaymentInvoices", jsonLinhaCartaoIncript);
            }
        }

        /// <summary>
        /// Every branch returns ParcelaId, so DocLine always equals ParcelaId whatever the document
        /// type.
        /// </summary>
        private int ObterLinhaDocumento(ContaReceberNota contaReceberNota)
        {
            switch (contaReceberNota.TipoDeDocumentoEnum)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaida:
                    return contaReceberNota.ParcelaId; // linha da nota
                case ObjetoDeDocumentoEnum.LancamentoManual:
                    return contaReceberNota.ParcelaId;
                default:
                    return contaReceberNota.ParcelaId; //so funciona assim, não confirmado se a informacao é a parcela ou outra coisa
            }
        }

        /// <summary>
        /// The listed sale, journal and purchase types pass ParcelaId through; any other type sends
        /// InstallmentId 0. For example, a NotaDeCreditoDaSaida with ParcelaId 2 sends
        /// InstallmentId 0 but DocLine 2.
        /// </summary>
        private int ObterParcelaId(ContaReceberNota contaReceberNota)
        {
            switch (contaReceberNota.TipoDeDocumentoEnum)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaida:
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaidaDeDowPayment:
                    return contaReceberNota.ParcelaId;
                case ObjetoDeDocumentoEnum.LancamentoManual:
                    return contaReceberNota.ParcelaId;
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                case ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada:
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment:
                    return contaReceberNota.ParcelaId;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// True for the three purchase-side types only; PreencherDadosNotas uses it to leave out
        /// DocLine.
        /// </summary>
        private bool EhDocumentoDeCompra(ContaReceberNota contaReceberNota)
        {
            switch (contaReceberNota.TipoDeDocumentoEnum)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                case ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada:
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the document type to the Service Layer InvoiceType name; any unlisted type is sent
        /// as a journal entry.
        /// </summary>
        private string ObterTipoNota(ContaReceberNota contaReceberNota)
        {
            switch (contaReceberNota.TipoDeDocumentoEnum)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaida:
                    return "it_Invoice";
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaidaDeDowPayment:
                    return "it_DownPayment";
                case ObjetoDeDocumentoEnum.LancamentoManual:
                    return "it_JournalEntry";
                case ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida:
                    return "it_CredItnote";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                    return "it_PurchaseInvoice";
                case ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada:
                    return "it_PurchaseCreditNote";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment:
                    return "it_PurchaseDownPayment";
                default:
                    return "it_JournalEntry";
            }
        }

        /// <summary>
        /// Used only for account-type payments, sent as a single-element PaymentAccounts list.
        /// </summary>
        private void PreencherPagamentoPorConta(JsonObject contaReceberJson, ContaReceber contaReceber, ContaReceber contaReceberDb)
        {
            if (contaReceber.TipoObjeto != ContaReceberTipoEnum.Conta) return;
            var paymentAccountJson = new JsonObject();
            paymentAccountJson.AddNew("AccountCode", contaReceber, contaReceberDb, x => x.ContaContabil);
            paymentAccountJson.AddNew("ProfitCenter", contaReceber, contaReceberDb, x => x.CentroDeCusto);
            paymentAccountJson.AddNew("ProfitCenter2", contaReceber, contaReceberDb, x => x.CentroDeCusto2);
            paymentAccountJson.AddNew("ProfitCenter3", contaReceber, contaReceberDb, x => x.CentroDeCusto3);
            paymentAccountJson.AddNew("ProfitCenter4", contaReceber, contaReceberDb, x => x.CentroDeCusto4);
            paymentAccountJson.AddNew("ProfitCenter5", contaReceber, contaReceberDb, x => x.CentroDeCusto5);
            // With card lines the amount is the sum of their ValorRecebido and ValorPago is
            // ignored; e.g. cards of 50 and 30 send 80 even if ValorPago is 100.
            paymentAccountJson.AddNew("SumPaid", contaReceber, contaReceberDb,
                x => x.CartoesCredito.Any() ? x.CartoesCredito.Sum(d => d.ValorRecebido) : x.ValorPago);
            paymentAccountJson.AddNew("GrossAmount", contaReceber, contaReceberDb,
                x => x.CartoesCredito.Any() ? x.CartoesCredito.Sum(d => d.ValorRecebido) : x.ValorPago);

            if (paymentAccountJson.Count > 0)
            {
                // Wrapped in a one-element list because the resource expects an array.
                contaReceberJson.Add("PaymentAccounts", new List<JsonObject>() { paymentAccountJson });
            }
        }

        /// <summary>
        /// Adds the header check account and one PaymentChecks entry per cheque; with no cheques
        /// nothing is added, including the header account.
        /// </summary>
        private void PreencherDadosDeCheques(JsonObject contaReceberJson, ContaReceber contaReceber, ContaReceber contaReceberDb)
        {
            if (contaReceber?.Cheques == null || !contaReceber.Cheques.Any()) return; //sem linhas de cheque, não enviar REQUEST

            contaReceberJson.AddNew("CheckAccount", contaReceber, contaReceberDb, x => x.ContaContabilCheque);

            var jsonLinhaChequeIncript = new JsonArray();
            foreach (var cheque in  contaReceber.Cheques)
            {
                // A stored cheque counts as the same cheque only when bank, account, branch and
                // ledger account all match.
                var chequeDb = contaReceberDb.Cheques.FirstOrDefault(c => c.CodigoDoBanco == cheque.CodigoDoBanco && c.ContaCorrente == cheque.ContaCorrente && c.Agencia == cheque.Agencia && c.ContaContabil == cheque.ContaContabil) ?? new ContaAReceberCheque();
                var jsonLinhaCheque = new JsonObject();
                jsonLinhaCheque.AddNew("BankCode", cheque, chequeDb, x => x.CodigoDoBanco);
                jsonLinhaCheque.AddNew("AccounttNum", cheque, chequeDb, x => x.ContaCorrente);
                jsonLinhaCheque.AddNew("CountryCode", cheque, chequeDb, x => x.PaisDoBanco);
                jsonLinhaCheque.AddNew("Branch", cheque, chequeDb, x => x.Agencia);
                jsonLinhaCheque.AddNew("DueDate", cheque, chequeDb, x => x.DataVencimento);
                jsonLinhaCheque.AddNew("Details", cheque, chequeDb, x => x.Observacao);
                jsonLinhaCheque.AddNew("CheckAccount", cheque, chequeDb, x => x.ContaContabil);
                jsonLinhaCheque.AddNew("CheckSum", cheque, chequeDb, x => x.Valor);
                jsonLinhaCheque.AddNew("ManualCheck", cheque, chequeDb, x => ObterChequeManual(x.ChequeManual));
                jsonLinhaCheque.AddNew("CheckNumber", cheque, chequeDb, x => x.NumeroCheque);
                jsonLinhaCheque.AddNew("Trnsfrable", cheque, chequeDb, x => x.CodigoEndosso);
                foreach ( var campoUsuario in cheque.CamposDeUsuario) jsonLinhaCheque.AddNew(campoUsuario.Key,campoUsuario.Value);
                if (jsonLinhaCheque.Count > 0)
                {
                    jsonLinhaChequeIncript.Add(jsonLinhaCheque);
                }
            }

            if (jsonLinhaChequeIncript.Count > 0)
            {
                contaReceberJson.Add("PaymentChecks", jsonLinhaChequeIncript);
            }
        }

        /// <summary>
        /// Converts a bool to the tYES or tNO text the Service Layer uses for flags.
        /// </summary>
        private string ObterChequeManual(bool ehChequeManul)
        {
            return ehChequeManul ? "tYES" : "tNO";
        }

        /// <summary>
        /// Adds one PaymentCreditCards entry per card line, in LinhaId order, so the renumbering
        /// done in Incluir fixes the line order sent.
        /// </summary>
        private void PreencherCartaoDeCredito(JsonObject contaReceberJson, ContaReceber contaReceber, ContaReceber contaReceberDb)
        {
            //(Adição de Linhas)
            var jsonLinhaCartaoIncript = new JsonArray();
            foreach (var cartaoLinha in contaReceber.CartoesCredito.OrderBy(c => c.LinhaId))
            {
                // Stored lines are matched on both LinhaId and Comprovante; a changed voucher
                // number makes the line count as new.
                var hashCartaoDb = contaReceberDb.CartoesCredito.FirstOrDefault(c => c.LinhaId == cartaoLinha.LinhaId && (c.Comprovante == cartaoLinha.Comprovante)) ?? new ContaReceberCartao();
                var jsonLinhaCartao = new JsonObject();
                // Account, type and card id use the single-object overload, so these three fields
                // never take part in the comparison with the stored line.
                jsonLinhaCartao.AddNew("CreditAcct", cartaoLinha, x => x.CreditAcct);
                jsonLinhaCartao.AddNew("CreditType", cartaoLinha, x => ObterTipoCartao(x.MeioCaptura));
                jsonLinhaCartao.AddNew("CreditCard", cartaoLinha, x => x.CartaoId);
                jsonLinhaCartao.AddNew("VoucherNum", cartaoLinha, hashCartaoDb, x => x.Comprovante);
                jsonLinhaCartao.AddNew("PaymentMethodCode", cartaoLinha, hashCartaoDb, x => x.MeioDePagamentoId);
                jsonLinhaCartao.AddNew("CardValidUntil", cartaoLinha, hashCartaoDb, x => x.ValidadeCartao);
                jsonLinhaCartao.AddNew("CreditCardNumber", cartaoLinha, hashCartaoDb, x => x.NumeroDoCartao);
                jsonLinhaCartao.AddNew("NumOfPayments", cartaoLinha, hashCartaoDb, x => x.Parcelas);

                jsonLinhaCartao.AddNew("FirstPaymentDue", cartaoLinha, hashCartaoDb, x => x.VecimentoParcela1);
                jsonLinhaCartao.AddNew("ConfirmationNum", cartaoLinha, hashCartaoDb, x => x.NumeroNsu);
                // Both amounts are rounded to two decimals before sending, e.g. 10.456 becomes
                // 10.46.
                jsonLinhaCartao.AddNew("CreditSum", cartaoLinha, hashCartaoDb, x => Math.Round(x.ValorRecebido, 2));     
                jsonLinhaCartao.AddNew("AdditionalPaymentSum", cartaoLinha, hashCartaoDb, x => Math.Round(x.ValorDemaisParcelas, 2));
                
                jsonLinhaCartao.AddNew("SplitPayments", cartaoLinha, hashCartaoDb, x => x.GerarComprovantes);
                if (jsonLinhaCartao.Count > 0)
                {
                    jsonLinhaCartaoIncript.Add(jsonLinhaCartao);
                }
            }

            if (jsonLinhaCartaoIncript.Count > 0)
            {
                contaReceberJson.Add("PaymentCreditCards", jsonLinhaCartaoIncript);
            }
        }

        /// <summary>
        /// Maps the capture mode to a CreditType name; any other value gives an empty string.
        /// </summary>
        private static string ObterTipoCartao(TipoRecebimentoCartaoEnum xCardType)
        {
            switch (xCardType)
            {
                case TipoRecebimentoCartaoEnum.Regular: return "cr_Regular";
                case TipoRecebimentoCartaoEnum.ChipAndPin: return "cr_Telephone";
                case TipoRecebimentoCartaoEnum.Digitado: return "cr_InternetTransaction";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the payment type to its DocType name and throws ArgumentOutOfRangeException for any
        /// other value.
        /// </summary>
        private string ObterTipoObjeto(ContaReceberTipoEnum contaReceberTipoEnum)
        {
            switch (contaReceberTipoEnum)
            {
                case ContaReceberTipoEnum.Cliente:
                    return "rCustomer";
                case ContaReceberTipoEnum.Conta:
                    return "rAccount";
                case ContaReceberTipoEnum.Fornecedor:
                    return "rSupplier";
                default:
                    throw new ArgumentOutOfRangeException(nameof(contaReceberTipoEnum), contaReceberTipoEnum, null);
            }
        }

        /// <summary>
        /// Posts to the Cancel action for the document whose key is in DocNumero, which Incluir
        /// filled from NumeroInterno. It blocks until done, and a failure surfaces wrapped in an
        /// AggregateException.
        /// </summary>
        public void Cancelar(ContaReceber contaReceber, EmpresaLocal empresaLocal = null)
        {
            var slConnection = _serviceLayerApi.ObterServiceLayer();
            var slRequest = slConnection.Request($"IncomingPayments({contaReceber.DocNumero})/Cancel");
            var slResult = slRequest.PostAsync();
            slResult.Wait();
        }

        /// <summary>
        /// Returns false unless the parameter exists and IgnorarAvisoDeOrcamentoDoSap is on.
        /// Otherwise it returns true when the message contains any of the eight budget phrases,
        /// four Portuguese and four English. The match is an exact, case-sensitive substring check.
        /// </summary>
        public bool ValidaMensagemOrcamento(string mensagemUltimaErro)
        {
            if (_parametroGeral == null || !_parametroGeral.IgnorarAvisoDeOrcamentoDoSap)
            {
                return false;
            }

            string mensagemExcedidoAnual = "O valor excede o orçamento anual para a conta";
            string mensagemExcedidoAnualIngles = "Amount exceeds annual budget for account";
            string mensagemExcedidoMensal = "O valor excede o orçamento mensal para a conta";
            string mensagemExcedidoMensalIngles = "Amount exceeds monthly budget for account";
            string mensagemPresteExcederMensal = "Prestes a exceder o orçamento mensal para a conta";
            string mensagemPresteExcederMensalIngles = "About to exceed the monthly budget for the account";
            string mensagemPresteExcederAnual = "Prestes a exceder o orçamento anual para a conta";
            string mensagemPresteExcederAnualIngles = "About to exceed the annual budget for the account";

            return mensagemUltimaErro.Contains(mensagemExcedidoAnual) || mensagemUltimaErro.Contains(mensagemExcedidoAnualIngles) ||
                   mensagemUltimaErro.Contains(mensagemExcedidoMensal) || mensagemUltimaErro.Contains(mensagemExcedidoMensalIngles) ||
                   mensagemUltimaErro.Contains(mensagemPresteExcederMensal) || mensagemUltimaErro.Contains(mensagemPresteExcederMensalIngles) ||
                   mensagemUltimaErro.Contains(mensagemPresteExcederAnual) || mensagemUltimaErro.Contains(mensagemPresteExcederAnualIngles);
        }
        
        /// <summary>
        /// Runs only when a form item above zero is set. It loads the journal entry by the
        /// TransacaoId copied back in Incluir and fetches the accounts named in its lines. It then
        /// gives the form item to each line in a copy whose own account is marked relevant for cash
        /// flow.
        /// </summary>
        private void AtualizarItemFormularioLcmCasoNecessario(ContaReceber contaAReceber, EmpresaLocal empresaLocal)
        {
            if (contaAReceber == null || contaAReceber.ItemDeFormulario <= 0) return;
            
            // Depends on TransacaoId, so it must run after the read-back in Incluir.
            var lcmGerado = _todosOsLancamentoContabilDoSap.ObterPor(contaAReceber.TransacaoId, true, empresaLocal);
            // Both the line accounts and the contra accounts are fetched, but only ContaContabil
            // is matched below.
            var contasContabeisCodigo = lcmGerado.Linhas.Select(x => x.ContaContabil).ToList();
            contasContabeisCodigo.AddRange(lcmGerado.Linhas.Select(x => x.ContaContrapartida));
            var contasContabeis = _todasAsContaContabilDoSap.ObterPor(contasContabeisCodigo);

            // Changes go to a copy so the untouched original can be passed to Atualizar alongside
            // it.
            var lancamentoContabilParaAtualizar = lcmGerado.Copy2();
            lancamentoContabilParaAtualizar.Linhas.ForEach(l =>
            {
                var contaContabil = contasContabeis.FirstOrDefault(x => x.Codigo == l.ContaContabil);
                // Lines whose account is missing from the lookup, or not relevant for cash flow,
                // keep their current form item.
                if (contaContabil != null && contaContabil.EhReleventeFluxoCaixa)
                {
                    l.ItemDeFormularioPadrao = contaAReceber.ItemDeFormulario;
                }
            });
            
            _todosOsLancamentoContabilDoSap.Atualizar(lancamentoContabilParaAtualizar, lcmGerado, empresaLocal); // atualiza lançamento padrao que acompanha a conta a receber para o item de formulario escolhido
            //atualiza somente o campo do item de formulario porem garante o lançamento estara claro
        }
    }
}
