/*
 * Reads, adds and cancels incoming payments in SAP Business One through the SAPbobsCOM DI API.
 * Each public operation opens its own scope with _controleDeTransacao.Crie() and gets the company
 * connection from it. Incluir builds a Payments object from XML, retries the Add on some error
 * codes and can accept budget warnings. It then commits a transaction left open on a company other
 * than the connected one, completes the scope, and updates the journal entry lines for the new
 * payment. ObterPor reads one payment with raw SQL, and the SQL changes between HANA and SQL
 * Server.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;

using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.LancamentosContabil;

using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers
{
    public class TodosOsContasAReceberDoSap : ITodosOsContasAReceberDoSap
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ConversaoDeContasAReceberEmXml _conversaoDeContasAReceberEmXml;
        /// <summary>
        /// Loaded once in the constructor, so later changes to the general parameters are not seen
        /// by this instance. Only IgnorarAvisoDeOrcamentoDoSap is read from it here.
        /// </summary>
        private readonly ParametroGeral _parametroGeral;

        public TodosOsContasAReceberDoSap(IEmpresaDoSapConectada empresaDoSapConectada,
            IControleDeTransacao controleDeTransacao,
            IUsuarioConectado usuarioConectado,
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
            ConversaoDeContasAReceberEmXml conversaoDeContasAReceberEmXml,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            ITodasAsContaContabilDoSap todasAsContaContabilDoSap,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
            _controleDeTransacao = controleDeTransacao;
            _usuarioConectado = usuarioConectado;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
            _conversaoDeContasAReceberEmXml = conversaoDeContasAReceberEmXml;
            _parametroGeral = todosOsParametrosGerais.Obter();
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
        }

        public ContaReceber ObterPor(int docEntry, EmpresaLocal empresaLocal = null)
        {

            ContaReceber contaReceber;
            using (var controleDeTransacaoDoSap = _controleDeTransacao.Crie())
            {
                var company = controleDeTransacaoDoSap.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);

                // Builds the database qualifier. For CompanyDB ABC, HANA gives "ABC"."ORCT". SQL
                // Server adds a dot and a nolock hint, giving "ABC".."ORCT" with(nolock).
                var company_ = "\"" + company.CompanyDB + "\"";
                var withNoLock = " ";
                if (!_tiposDeConexaoComBancoDeDados.IsHana())
                {
                    company_ += ".";
                    withNoLock = " with(nolock) ";
                }

                // docEntry is an int, so the interpolation only adds digits. DocEntry is selected
                // twice, as NumeroInterno and as DocNumero, matching how IncluirContasaReceber
                // fills both fields with the same key. The aliases are the ContaReceber property
                // names this class reads, such as TransacaoId.
                var sqlCommand = @$"SELECT " +
                                 @$"""DocEntry"" as ""NumeroInterno"", " +
                                 @$"""DocEntry"" as ""DocNumero"", " +
                                 @$"""ObjType"" as ""TipoDocumento"", " +
                                 @$"""TransId"" as ""TransacaoId"", " +
                                 @$"""DocDate"" as ""DataDocumento"", " +
                                 @$"""DocDueDate"" as ""DataVencimento"", " +
                                 @$"""TaxDate"" as ""DataLancamento"", " +
                                 @$"""CardCode"" as ""ParceiroCodigo"", " +
                                 @$"""CardName"" as ""ParceiroNome"", " +
                                 @$"""CashSum"" as ""ValorPago"", " +
                                 @$"""DocTotal"" as ""ValorTotal"", " +
                                 @$"""BPLId"" as ""FilialCodigo"", " +
                                 @$"""CashAcct"" as ""ContaContabil"" " +
                                 @$"FROM {company_}.""ORCT"" {withNoLock} " +
                                 @$"Where ""DocEntry"" = {docEntry} ";

                // This returns null when no payment has the given DocEntry. Callers such as
                // AtualizarItemFormularioLcmCasoNecessario check for that before using it.
                contaReceber = company.SqlExecute<ContaReceber>(sqlCommand).FirstOrDefault();

                // When the connection belongs to another company database, its DI transaction is
                // committed here, before the scope is disposed.
                if (company.CompanyDB != _empresaDoSapConectada.CompanyDb)
                {
                    company.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                }
            }

            return contaReceber;
        }

        /// <summary>
        /// The order matters. The payment is added, a foreign-company transaction is committed, and
        /// the scope is completed. Only then is the journal entry updated, through ObterPor, which
        /// opens a new scope of its own. So a failure in that update happens after the payment's
        /// scope was completed.
        /// </summary>
        public void Incluir(ContaReceber contaReceber, EmpresaLocal empresaLocal = null)
        {
            using (var controleDeTransacaoDoSap = _controleDeTransacao.Crie())
            {
                var companyReserva = IncluirContasaReceber(contaReceber, controleDeTransacaoDoSap,
                    _empresaDoSapConectada, contaReceber.CartoesCredito);

                FinalizarTransasaoCompanySeNecessario(companyReserva);

                controleDeTransacaoDoSap.Complete();

                AtualizarItemFormularioLcmCasoNecessario(contaReceber, empresaLocal);
            }
        }
        
        /// <summary>
        /// Makes up to three attempts, and each one gets the company again and builds a new
        /// Payments object. On success, the new key goes into the caller's ContaReceber. On a
        /// budget warning that the parameter allows, the keys are set to 0 and the message is
        /// stored without throwing. Any other failure throws.
        /// </summary>
        private SAPbobsCOM.ICompany IncluirContasaReceber
        (
            ContaReceber contaReceber,
            IControleDeTransacao transacao,
            IEmpresaDoSapConectada empresaDoSapConectada,
            List<ContaReceberCartao> cartaosDeCredito
        )
        {
            // DI result codes that are retried after a 500 ms pause instead of failing at once.
            int[] errosParaTentarNovamente = { -2038, -2035 };

            SAPbobsCOM.ICompany company = null;

            SAPbobsCOM.Payments contasAReceber = null;
            try
            {
                for (var tentativa = 0; tentativa < 3; tentativa++)
                {
                    // Aplicada a lógica de aguardar para evitar de ocorrer esses erros
                    //-2035: tentar após 500 milisegundos"
                    if (tentativa > 0)
                        System.Threading.Thread.Sleep(500);


                    // Obter conexão SAP
                    company = transacao.Company<SAPbobsCOM.ICompany>(empresaDoSapConectada, _usuarioConectado);

                    // Obter Contas a Receber
                    contasAReceber = ObterContaReceber(contaReceber, cartaosDeCredito, company);

                    // Adicionar
                    var resultado = contasAReceber.Add();


                    // Em caso de sucesso, preencher o Doc Num e DocEntry
                    if (resultado == 0)
                    {
                        // GetNewObjectKey gives the key of the payment just added. It is stored in
                        // both DocNumero and NumeroInterno.
                        var chaveContasAReceber = company.GetNewObjectKey();
                        contaReceber.DocNumero = chaveContasAReceber.To<int>();
                        contaReceber.NumeroInterno = chaveContasAReceber.To<int>();
                        return company;
                    }

                    // Em caso de falha, capturar erro detalhado do DI API
                    var mensagemUltimaErro = company.GetLastErrorDescription();
                    // The budget case needs both result -10 and an allowed phrase in the error
                    // text. CodigoDoErro is left as it was in this branch.
                    if (resultado == -10 && ValidaMensagemOrcamento(mensagemUltimaErro))
                    {
                        contaReceber.DocNumero = 0;
                        contaReceber.NumeroInterno = 0;
                        // When MensagemExcessao is already set, it is used as a template with {0}
                        // for the code and {1} for the DI description. Otherwise the text is
                        // "code-description". For example, code 0 with "Amount exceeds annual
                        // budget for account 1.1" gives "0-Amount exceeds annual budget for
                        // account 1.1".
                        var mensagemExcessaoOrcamento = !string.IsNullOrEmpty(contaReceber.MensagemExcessao)
                            ? contaReceber.MensagemExcessao.Fmt(contaReceber.CodigoDoErro, mensagemUltimaErro)
                            : "{0}-{1}".Fmt(contaReceber.CodigoDoErro, mensagemUltimaErro);
                        contaReceber.MensagemExcessao = mensagemExcessaoOrcamento;
                        return company;
                    }

                    // The tentativa < 2 check makes the third attempt throw. Example: -2035 three
                    // times gives two pauses, then an exception with code -2035.
                    if (errosParaTentarNovamente.Contains(resultado) && tentativa < 2)
                        continue;

                    // Set before the message is formatted, so {0} holds this attempt's DI result.
                    contaReceber.CodigoDoErro = resultado;
                    var mensagemExcessao = !string.IsNullOrEmpty(contaReceber.MensagemExcessao)
                        ? contaReceber.MensagemExcessao.Fmt(contaReceber.CodigoDoErro, mensagemUltimaErro)
                        : "{0}-{1}".Fmt(contaReceber.CodigoDoErro, mensagemUltimaErro);
                    contaReceber.MensagemExcessao = mensagemExcessao;
                    throw new Exception(mensagemExcessao);
                }
            }
            finally
            {
                // Releases the last Payments object built, whether the add succeeded, returned
                // early or threw.
                if (contasAReceber != null)
                    contasAReceber.ReleaseCom();
            }

            return company;
        }

        /// <returns>Retorna o contas a receber</returns>
        private SAPbobsCOM.Payments ObterContaReceber(
            ContaReceber contaReceber,
            List<ContaReceberCartao> cartaosDeCredito,
            SAPbobsCOM.ICompany company)
        {
            // Maps each distinct CartaoId to the GL account of its card, loading each card once
            // through oCreditCards. The groups come from contaReceber.CartoesCredito, while the
            // loop below reads cartaosDeCredito. A card found only in the second list has no key
            // in the map, and the lookup throws KeyNotFoundException.
            var contaCartaoCreditoPorBanco = contaReceber.CartoesCredito.GroupBy(x => x.CartaoId).ToDictionary(d => d.Key,
                x =>
                {
                    SAPbobsCOM.CreditCards creditCards = (SAPbobsCOM.CreditCards)company.GetBusinessObject(
                        SAPbobsCOM.BoObjectTypes.oCreditCards);
                    creditCards.GetByKey(x.Key);
                    return creditCards.GLAccount;
                });

            int linhaId = 0;
            foreach (var cartaoCredito in cartaosDeCredito)
            {
                cartaoCredito.LinhaId = linhaId;
                cartaoCredito.CreditAcct = contaCartaoCreditoPorBanco[cartaoCredito.CartaoId];
                linhaId++;
            }

            var contasAReceber = (SAPbobsCOM.Payments)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIncomingPayments);

            var jsonContasAReceber = _conversaoDeContasAReceberEmXml.ObterXml(contaReceber);

            // Loads the XML into the DI object. Add is called by the caller.
            contasAReceber.Browser.ReadXml(jsonContasAReceber, 0);

            return contasAReceber;
        }

        /// <summary>
        /// Returns false unless IgnorarAvisoDeOrcamentoDoSap is exactly true. Otherwise it checks
        /// for eight fixed phrases: annual or monthly budget exceeded, or about to be exceeded,
        /// each in Portuguese and English. string.Contains is ordinal and case-sensitive, and a
        /// null message would throw here.
        /// </summary>
        public bool ValidaMensagemOrcamento(string mensagemUltimaErro)
        {
            // The `is not true` test returns false when _parametroGeral is null and when the flag
            // is false or null.
            if (_parametroGeral?.IgnorarAvisoDeOrcamentoDoSap is not true) return false;

            const string mensagemPropostaPortugues = "O valor excede o orçamento anual para a conta";
            const string mensagemPropostaIngles = "Amount exceeds annual budget for account";
            const string mensagemPropostaMensalPortugues = "O valor excede o orçamento mensal para a conta";
            const string mensagemPropostaMensalingles = "Amount exceeds monthly budget for account";
            const string mensagemPropostaMensalPortuguesAtt = "Prestes a exceder o orçamento mensal para a conta";
            const string mensagemPropostaMensalinglesAtt = "About to exceed the monthly budget for the account";
            const string mensagemAnualAttPortugues = "Prestes a exceder o orçamento anual para a conta";
            const string mensagemAnualAttIngles = "About to exceed the annual budget for the account";

            return mensagemUltimaErro.Contains(mensagemPropostaPortugues) ||
                   mensagemUltimaErro.Contains(mensagemPropostaIngles) ||
                   mensagemUltimaErro.Contains(mensagemPropostaMensalPortugues) ||
                   mensagemUltimaErro.Contains(mensagemPropostaMensalingles) ||
                   mensagemUltimaErro.Contains(mensagemPropostaMensalPortuguesAtt) ||
                   mensagemUltimaErro.Contains(mensagemPropostaMensalinglesAtt) ||
                   mensagemUltimaErro.Contains(mensagemAnualAttPortugues) ||
                   mensagemUltimaErro.Contains(mensagemAnualAttIngles);
        }

        /// <summary>
        /// Looks the payment up by DocNumero. If none is found, it returns without cancelling and
        /// without completing the scope. A nonzero Cancel result throws with the DI code, the
        /// description and a process label.
        /// </summary>
        public void Cancelar(ContaReceber contaReceber, EmpresaLocal empresaLocal = null)
        {
            using (var controleDeTransacaoDoSap = _controleDeTransacao.Crie())
            {
                var companyReserva = controleDeTransacaoDoSap.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);
                var contasAReceber = (SAPbobsCOM.Payments)companyReserva.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIncomingPayments);

                if (contasAReceber == null)
                    throw new Exception("Não foi possivel criar o objeto para o contas a Recber");

                var retornoPagamento = contasAReceber.GetByKey(contaReceber.DocNumero);

                if (!retornoPagamento)
                    return;

                var resultado = contasAReceber.Cancel();
                if (resultado != 0)
                    throw new Exception("{0} - {1}\n{2}".Fmt(companyReserva.GetLastErrorCode(),
                        companyReserva.GetLastErrorDescription(), "Processo: Cancelamento de Contas a Receber"));

                FinalizarTransasaoCompanySeNecessario(companyReserva);
                
                controleDeTransacaoDoSap.Complete();
            }
        }

        /// <summary>
        /// Commits only when the connection is for a company database other than the connected one
        /// and that connection has a DI transaction open. For the connected company it does
        /// nothing.
        /// </summary>
        private void FinalizarTransasaoCompanySeNecessario(SAPbobsCOM.ICompany company)
        {
            if (company.CompanyDB == _empresaDoSapConectada.CompanyDb)
                return;

            if (company.InTransaction)
                company.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
        }
        
        /// <summary>
        /// Skips a null payment and any ItemDeFormulario of 0 or less. Otherwise it reads the
        /// payment again to get TransacaoId and loads its journal entry. It sets the form item on
        /// the cash-flow lines and sends both the edited and the original entry to Atualizar.
        /// </summary>
        private void AtualizarItemFormularioLcmCasoNecessario(ContaReceber contaAReceber, EmpresaLocal empresaLocal)
        {
            if (contaAReceber == null || contaAReceber.ItemDeFormulario <= 0)
                return;
            
            var contaReceber = ObterPor(contaAReceber.NumeroInterno, empresaLocal);
            // No row for NumeroInterno means no journal entry to update.
            if (contaReceber == null)
                return;
            var lancamentoOriginal = _todosOsLancamentoContabilDoSap.ObterPor(contaReceber.TransacaoId, true, empresaLocal);
            
            // Collects both the line accounts and the counterpart accounts, so one ObterPor call
            // fetches them all. The list can hold duplicates.
            var contasContabeisDoSap = lancamentoOriginal.Linhas.Select(x => x.ContaContabil).ToList();
            contasContabeisDoSap.AddRange(lancamentoOriginal.Linhas.Select(x => x.ContaContrapartida).ToList());
            var contasContabeis = _todasAsContaContabilDoSap.ObterPor(contasContabeisDoSap);
            
            var lancamentoDeAlteracao = lancamentoOriginal.Copy2();
            lancamentoDeAlteracao.Linhas.ForEach(l =>
            {
                var contaContabilDoBanco = contasContabeis.FirstOrDefault(x => x.Codigo == l.ContaContabil);
                // Only a line's own ContaContabil is matched. The line gets the form item when
                // that account was found and is flagged EhReleventeFluxoCaixa. Lines with an
                // unknown account keep their current value.
                if(contaContabilDoBanco != null && contaContabilDoBanco.EhReleventeFluxoCaixa)
                {
                    l.ItemDeFormularioPadrao = contaAReceber.ItemDeFormulario;
                }
            });
            
            // Atualizar gets the edited copy together with lancamentoOriginal, as loaded before
            // the edits.
            _todosOsLancamentoContabilDoSap.Atualizar(lancamentoDeAlteracao, lancamentoOriginal, empresaLocal);
        }
    }
}
