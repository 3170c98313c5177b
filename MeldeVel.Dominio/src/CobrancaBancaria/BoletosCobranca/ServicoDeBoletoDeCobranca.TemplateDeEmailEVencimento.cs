/*
 * Selects the boletos a template should send by email or WhatsApp, fills payment forms and bank
 * contracts on documents, and handles API cancellation and due-date changes.
 * ObterBoletosParaEnvioEmailTemplate reloads the template and derives a due-date window from the
 * business-day service. It queries the matching boletos and may add recurring resends vetted by
 * ObterMotivoParaNaoReenviar; it dispatches only when ChamadoPeloServicoDeEnvioDeEmail is set.
 * PreencherFormaDePagamentoCasoNecessario sets the payment form that
 * PreencherContratoCasoNecessario uses to pick one active contract. AtualizarVencimentoBoleto
 * checks changed due dates against stored copies and then writes status, history and boletos in
 * one transaction.
 */
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns one exception entry per document whose payment form matches more than one active
        /// contract of the company. Otherwise it assigns the single match to every document in the
        /// group. Groups with no matching contract are left as they are and produce no entry.
        /// </summary>
        private List<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoExcessao> PreencherContratoCasoNecessario(List<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.DocumentoOuParcela> documentoOuParcelas, MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal)
        {
            // Documents with a null or empty payment form are left out here, so they never receive
            // a contract and never appear in the returned list.
            var documentosPorFormaDePagamento = documentoOuParcelas.Where(d => !string.IsNullOrEmpty(d.FormaDePagamento)).GroupBy(d => d.FormaDePagamento).ToList();
            var formasDePagamento = documentosPorFormaDePagamento.Select(x => x.Key).ToList();
            var documentosExcessao = new List<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoExcessao>();

            var filtro = new MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.FiltroContratoBancario
            {
                FormasDePagamento = formasDePagamento,
                EmpresasIds = new List<int> { empresaLocal.Codigo },
                Inativo = false,
                Ativo = true
            };

            // All payment forms go into a single query, and the loop below splits the result per
            // form in memory.
            var contratosBancarios = _servicoDeContratoBancario.ObterPor(filtro);

            foreach (var documentosAgrupadosPorFormaDePagamento in documentosPorFormaDePagamento)
            {
                var contratosBancariosEncontrados = contratosBancarios.Where(c => c.FormaDePagamento == documentosAgrupadosPorFormaDePagamento.Key).ToList();
                // An ambiguous match is reported instead of guessing. Every document in the group
                // gets an entry built from the same exception, whose message lists the conflicting
                // contract codes.
                if (contratosBancariosEncontrados.Count > 1)
                {
                    var descricaoDocumentos = string.Join(",", contratosBancariosEncontrados.Select(x => x.Codigo));
                    var erro = new Exception($"A procura pelo contrato para a empresa [{empresaLocal.BancoDeDados}] para o meio de pagamento [{documentosAgrupadosPorFormaDePagamento.Key}] resultou em mais de um contrato[{descricaoDocumentos}], verifique a configuração de contratos.");
                    var documentosExcessaoEncontrados = this.ObterDocumentoExcessao(documentosAgrupadosPorFormaDePagamento.ToList(), erro);
                    documentosExcessao.AddRange(documentosExcessaoEncontrados);
                }
                else
                {
                    // With zero matches this is null, and the check below leaves the documents'
                    // current contract untouched.
                    var contratoBancario = contratosBancariosEncontrados.FirstOrDefault();
                    documentosAgrupadosPorFormaDePagamento.ToList().ForEach(c =>
                    {
                        if (contratoBancario != null && c.FormaDePagamento == documentosAgrupadosPorFormaDePagamento.Key)
                            c.ContratoBancario = contratoBancario;
                    });
                }
            }

            return documentosExcessao;
        }

        /// <summary>
        /// Wraps each document with the same exception through the single-document overload,
        /// keeping the input order.
        /// </summary>
        private List<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoExcessao> ObterDocumentoExcessao(List<DocumentoOuParcela> documentosOuParcela, Exception excessao)
        {
            var documentosExcessao = new List<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoExcessao>();
            documentosOuParcela.ForEach(documento =>
            {
                var documentoExcessao = ObterDocumentoExcessao(documento, excessao);
                documentosExcessao.Add(documentoExcessao);
            });
            return documentosExcessao;
        }

        /// <summary>
        /// Order matters here: a parcel's own payment form is applied first when the configuration
        /// allows it, and the company default then fills only the forms that are still empty. The
        /// default therefore never overrides a form that a document or parcel already has.
        /// </summary>
        private void PreencherFormaDePagamentoCasoNecessario(List<DocumentoOuParcela> documentoOuParcelas, EmpresaLocal empresaLocal, ConfiguracaoGeral configuracaoGeral)
        {
            if (configuracaoGeral.ConsiderarFormaPagamentoDaParcela)
            {
                documentoOuParcelas.ForEach(parcela =>
                {
                    if (!string.IsNullOrEmpty(parcela.FormaDePagamentoDaParcela))
                    {
                        parcela.FormaDePagamento = parcela.FormaDePagamentoDaParcela;
                    }
                });
            }

            // With an empty company default, documents without a form stay empty and are skipped
            // later by PreencherContratoCasoNecessario.
            if (!string.IsNullOrEmpty(empresaLocal.FormaDePagamento))
                documentoOuParcelas.Where(d => string.IsNullOrEmpty(d.FormaDePagamento)).ToList().ForEach(d =>
                {
                    d.FormaDePagamento = empresaLocal.FormaDePagamento;
                });
        }

        /// <summary>
        /// Returns the boletos due for this template. It sends them only when
        /// ChamadoPeloServicoDeEnvioDeEmail is set; otherwise the same list is returned unsent.
        /// When empresaLocal is given, the search is limited to that company.
        /// </summary>
        public List<BoletoDeCobranca> ObterBoletosParaEnvioEmailTemplate(TemplateEmail templateEmail, EmpresaLocal empresaLocal = null)
        {
            var hoje = DateTime.Today;
            // The template is reloaded by Codigo, so only the caller's Codigo is used and the
            // stored settings win over the passed object.
            templateEmail = _servicoDeTemplateEmail.ObterPor(templateEmail.Codigo);

            // Scheduled runs on non-business days return nothing. Their due dates are picked up by
            // the wider window on the next business day.
            if (ChamadoPeloServicoDeEnvioDeEmail && !_servicoVencimentoDiaUtil.EhDiaUtil(hoje))
                return new List<BoletoDeCobranca>();

            if (ChamadoPeloServicoDeEnvioDeEmail)
                RegistrarAvisoCasoNaoPossuaFeriadosNoAno(templateEmail, hoje.Year);

            // The window starts at the first hour of the service's day for today shifted back
            // NumeroDiasParaEnvio days, but never before the template's registration day. It ends
            // at the last hour of today minus NumeroDiasParaEnvio. For example, with
            // NumeroDiasParaEnvio = 2 and a service day three days before today, due dates from
            // five days back through two days back are covered.
            var vencimentoInicial = ObterDataDeVencimentoInicial(templateEmail, _servicoVencimentoDiaUtil.ObterPrimeiroDiaAposUltimoDiaUtilAnterior(hoje).AddDays(-templateEmail.NumeroDiasParaEnvio).FirstHour());
            var vencimentoFinal = hoje.AddDays(-templateEmail.NumeroDiasParaEnvio).LastHour();
            var statusIds = templateEmail.StatusBoletos.Where(c => c.Selecionado).Select(c => c.StatusId).ToList();
            var tiposDeCobranca = templateEmail.TipoCobrancas.Where(c => c.Selecionado).Select(c => c.TipoCobrancaId).ToList();
            // Without a company, every distinct company linked to the template is searched.
            var empresaIds = empresaLocal != null ? new List<int> { empresaLocal.Codigo } : templateEmail.TemplateEmailVinculoEmpresas.GroupBy(c => c.EmpresaId).Select(c => c.Key).ToList();

            var filtroBoletoCobranca = new FiltroBoletoCobranca
            {
                EmpresaIds = empresaIds,
                VencimentoInicio = vencimentoInicial,
                VencimentoFinal = vencimentoFinal,
                LimitarLinha = 0,
                StatusIds = statusIds,
                TiposCobranca = tiposDeCobranca
            };

            var boletosParaEnvio = ObterBoletosParaEnvioDeEmailTempate(filtroBoletoCobranca, templateEmail);

            // Recurring resends look at boletos due from the template's registration day up to
            // yesterday. They are limited to status id 3 and the selected charge types.
            if (templateEmail.EnvioRecorrente && _servicoVencimentoDiaUtil.EhDiaUtil(hoje))
            {
                filtroBoletoCobranca = new FiltroBoletoCobranca
                {
                    EmpresaIds = empresaIds,
                    LimitarLinha = 0,
                    VencimentoInicio = ObterDataDeVencimentoInicial(templateEmail),
                    VencimentoFinal = hoje.AddDays(-1),
                    StatusIds = new List<int> { 3 },
                    TiposCobranca = tiposDeCobranca
                };

                var especificacoes = ObterListaDeFiltros(filtroBoletoCobranca).ToArray();
                // Boletos already picked by the first query are excluded, so no boleto is added
                // twice.
                var codigosDoPrimeiroEnvio = boletosParaEnvio.Select(b => b.Codigo).ToList();

                // A null reason means the boleto is eligible. All non-null reasons are logged
                // instead of sent.
                var motivosPorBoleto = _todosOsBoletosDeCobranca.ObterPor(especificacoes)
                    .Where(b => !codigosDoPrimeiroEnvio.Contains(b.Codigo))
                    .ToDictionary(b => b, b => ObterMotivoParaNaoReenviar(b, templateEmail));

                boletosParaEnvio.AddRange(motivosPorBoleto.Where(m => m.Value == null).Select(m => m.Key));

                RegistrarMotivosDeNaoReenvio(motivosPorBoleto, templateEmail);
            }

            // Callers other than the email service get the selection as a preview, with nothing
            // dispatched.
            if (!ChamadoPeloServicoDeEnvioDeEmail)
                return boletosParaEnvio;

            // Only the WhatsApp type goes to WhatsApp; every other send type, including unknown
            // values, falls through to email.
            switch (templateEmail.TipoDeEnvioEnum)
            {
                case TemplateTipoEnvioEnum.WhatsApp:
                    EnviarBoletoPorWhatsApp(boletosParaEnvio, empresaLocal, templateEmail: templateEmail);
                    break;
                default:
                    EnviarBoletoPorEmail(boletosParaEnvio, empresaLocal, templateEmail: templateEmail);
                    break;
            }

            return boletosParaEnvio;
        }

        /// <summary>
        /// Returns the later of the given start and the first hour of the template's DataCadastro.
        /// When DataCadastro is unset (MinValue), it returns the given value, which may be null.
        /// When the given value is null, the lifted comparison is false, so the registration day is
        /// returned.
        /// </summary>
        private static DateTime? ObterDataDeVencimentoInicial(TemplateEmail templateEmail, DateTime? vencimentoInicial = null)
        {
            if (templateEmail.DataCadastro == DateTime.MinValue)
                return vencimentoInicial;

            var dataCadastroTemplate = templateEmail.DataCadastro.FirstHour();
            return vencimentoInicial > dataCadastroTemplate ? vencimentoInicial : dataCadastroTemplate;
        }

        /// <summary>
        /// Logs a warning when no holiday in the company's holiday table overlaps the given year.
        /// It does nothing when LogDeErroServico is null.
        /// </summary>
        private void RegistrarAvisoCasoNaoPossuaFeriadosNoAno(TemplateEmail templateEmail, int ano)
        {
            var codigoDaTabelaDeFeriado = _detalhesDaEmpresa.Obter().CodigoDaTabelaDeFeriado;
            // A holiday counts when the year falls anywhere between its start year and end year,
            // inclusive.
            var existeFeriadoNoAno = _todosOsDetalhesDoFeriado.ObterTodosPor(codigoDaTabelaDeFeriado)
                .Any(f => f.DataDeInicio.Year <= ano && f.DataDoTermino.Year >= ano);

            if (existeFeriadoNoAno)
                return;

            LogDeErroServico?.Invoke($"Aviso: nenhum feriado cadastrado para o ano [{ano}]. O envio do template [{templateEmail.Codigo}] considera apenas os fins de semana como dias não úteis.", null);
        }

        /// <summary>
        /// Returns null when the boleto may be resent today, otherwise the reason to log.
        /// </summary>
        private string ObterMotivoParaNaoReenviar(BoletoDeCobranca boleto, TemplateEmail templateEmail)
        {
            var hoje = DateTime.Today;
            // On the first recurring send, the due date plus DiasItervaloEnvioRecorrente is moved
            // to a business day by the service. The boleto is eligible once that day is today or
            // earlier. For example, a boleto due two days ago with an interval of 3 lands tomorrow
            // or later and is skipped.
            if (!boleto.DataEnvioRecorrente.HasValue)
            {
                var vencimentoComOffset = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(boleto.DataVencimento.AddDays(templateEmail.DiasItervaloEnvioRecorrente));
                return vencimentoComOffset <= hoje ? null : "fora da data de envio recorrente";
            }

            // This comparison only matches if DateTime.Today and FirstHour both yield midnight, so
            // it blocks a second send on the same day.
            if (boleto.DataEnvioRecorrente.Value.FirstHour() == hoje)
                return "já enviado no dia";

            // Counts business days from the day after the last recurring send up to today and
            // requires at least DiasItervaloEnvioRecorrente of them.
            var diasUteis = _servicoVencimentoDiaUtil.ObterDiasUtil(boleto.DataEnvioRecorrente.Value.FirstHour().AddDays(1), hoje);
            return diasUteis >= templateEmail.DiasItervaloEnvioRecorrente ? null : "fora do intervalo de recorrência";
        }

        /// <summary>
        /// Writes one log line per distinct reason, listing the codes of every boleto that shares
        /// it. Eligible boletos with null reasons are not logged.
        /// </summary>
        private void RegistrarMotivosDeNaoReenvio(Dictionary<BoletoDeCobranca, string> motivosPorBoleto, TemplateEmail templateEmail)
        {
            motivosPorBoleto.Where(m => m.Value != null)
                            .GroupBy(m => m.Value)
                            .ToList()
                            .ForEach(g =>
                            {
                                LogDeErroServico?.Invoke($"Boleto(s) [{string.Join(", ", g.Select(m => m.Key.Codigo))}] não enviado(s) pelo template [{templateEmail.Codigo}]: {g.Key}.", null);
                            });
        }

        /// <summary>
        /// The query also receives the template code and the service flag, so its result can differ
        /// between a scheduled run and a preview.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosParaEnvioDeEmailTempate(FiltroBoletoCobranca filtroBoletoCobranca, TemplateEmail templateEmail)
        {
            var especificacoes = ObterListaDeFiltros(filtroBoletoCobranca).ToArray();
            return _todosOsBoletosDeCobranca.ObterPorTemplate(especificacoes, templateEmail.Codigo, ChamadoPeloServicoDeEnvioDeEmail);
        }

        public DocumentoOuParcela ObterDocumentoOuParcelaParaTeste(IEmpresaLocal empresaLocal)
        {
            return _todosOsBoletosDeCobranca.ObterDocumentoOuParcelaParaTeste(empresaLocal);
        }

        public Dictionary<string, object> ObterCamposDoDocumentoOuParcelaEValor(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, bool somenteDocumentoOuParcela = false)
        {
            return _todosOsBoletosDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documentoOuParcela, empresaLocal, somenteDocumentoOuParcela);
        }

        public List<KeyValuePair<string, string>> ObterCampos(DocumentoOuParcela documentoOuParcela = null, bool somenteDocumentoOuParcela = false)
        {
            return _todosOsBoletosDeCobranca.ObterCampos(documentoOuParcela, somenteDocumentoOuParcela);
        }

        /// <summary>
        /// Reports the outcome through the return value and mensagem. A missing boleto and any
        /// exception thrown while loading or cancelling both give false, with the exception's
        /// message copied into mensagem.
        /// </summary>
        public bool CancelaBoletoPelaApi(int boletoId, ref string mensagem)
        {
            try
            {
                var boleto = this.ObterPor(boletoId);
                if (boleto == null)
                {
                    mensagem = $"Boleto [{boletoId}] nao encontrado!";
                    return false;
                }

                this.CancelarBoletos(new List<BoletoDeCobranca>() { boleto }, "Solicitaçao de Cancelamento pela API");
                mensagem = "Ok";
                return true;
            }
            catch (Exception ex)
            {
                mensagem = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Persists only boletos whose due date differs from the stored copy. It throws before any
        /// write if one of them has a blocked status.
        /// </summary>
        public void AtualizarVencimentoBoleto(List<BoletoDeCobranca> boletosDeCobrancas, string mensagem = "")
        {
            var boletosDoBanco = this.ObterPor(boletosDeCobrancas.Select(x => x.Codigo).ToList());
            var boletosPermitidos = ObterBoletosPermitidosAlteracaoVencimento(boletosDeCobrancas, boletosDoBanco);
            var statusParaAguardandoAlteracaoVencimento = new List<StatusDeBoletoEnum>() { StatusDeBoletoEnum.Confirmado, StatusDeBoletoEnum.AguardandoProcessamentoBanco, StatusDeBoletoEnum.AlteracaoVencimentoRejeitada };
            // Only boletos in one of these three statuses move to AguardandoAlteracaoVencimento;
            // others keep their status but still get the new due date and history.
            boletosPermitidos.Where(x => statusParaAguardandoAlteracaoVencimento.Contains(x.StatusEnum)).ToList().ForEach(b =>
            {
                b.StatusEnum = StatusDeBoletoEnum.AguardandoAlteracaoVencimento;
            });
            // An empty or null mensagem falls back to the default history text.
            var mensagemHistorico = !string.IsNullOrEmpty(mensagem) ? mensagem : "Atualização manual do vencimento";

            // History and boleto updates share one transaction. Complete is called only after both
            // succeed, so a failure in either leaves neither committed.
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                GerarHistoricoBoleto(boletosPermitidos, false, mensagemHistorico);
                _todosOsBoletosDeCobranca.Atualizar(boletosPermitidos);
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Compares each incoming boleto with the stored copy that has the same Codigo. Boletos
        /// with an unchanged due date, or with no stored copy, are dropped.
        /// </summary>
        private static List<BoletoDeCobranca> ObterBoletosPermitidosAlteracaoVencimento(List<BoletoDeCobranca> boletosDeCobrancas, List<BoletoDeCobranca> boletosDeCobrancaDoBanco)
        {
            var statusNaoPermitidosAlteracaoVencimento = new List<StatusDeBoletoEnum>() { StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.AguardandoCancelamento, StatusDeBoletoEnum.AguardandoNotificacaoBaixa
                                                                                         , StatusDeBoletoEnum.Cancelado, StatusDeBoletoEnum.Vencido, StatusDeBoletoEnum.LancadoCartorio, StatusDeBoletoEnum.Cancelado
                                                                                         , StatusDeBoletoEnum.CanceladoBaixaManual };

            // The status checked is the one on the incoming object, not the stored one.
            var boletosDeCobrancasComDataAlterada = boletosDeCobrancas.Where(c => boletosDeCobrancaDoBanco.Exists(b => b.Codigo == c.Codigo && c.DataVencimento != b.DataVencimento)
                                                                                  && statusNaoPermitidosAlteracaoVencimento.Contains(c.StatusEnum)).ToList();
            if (boletosDeCobrancasComDataAlterada.Any())
            {
                // The message lists each blocked status description once, even when several
                // boletos share it.
                var statusDeCobrancasColetados = string.Join(", ", boletosDeCobrancasComDataAlterada.GroupBy(x => x.StatusEnum.GetDescription()).Select(x => x.Key).ToList());
                throw new Exception($"Cobranças com status [{statusDeCobrancasColetados}] não permitidas para alteração de vencimento");
            }
            else
            {
                var boletosDeCobrancasAtualizadas = boletosDeCobrancas.Where(c => boletosDeCobrancaDoBanco.Exists(b => b.Codigo == c.Codigo && c.DataVencimento != b.DataVencimento)
                                                                                  && !statusNaoPermitidosAlteracaoVencimento.Contains(c.StatusEnum)).ToList();
                return boletosDeCobrancasAtualizadas;
            }
        }
    }
}
