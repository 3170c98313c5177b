/*
 * Sends Pix QR code (copy and paste) payment batches to a REST payment API and writes each reply
 * back onto the DocumentoPagamento objects. ProcessarNoWebService checks that every document is a
 * Pix QR code payment and makes sure a cached bearer token exists on PagamentoOnline. It then
 * copies the connection settings onto the shared ComunicadorWebService and dispatches on
 * ProcessoWebService to include, query, cancel or release batches. Each reply becomes either a
 * typed success object or a RetornoErroPagBbV12, and an HTTP 401 renews the token once and repeats
 * the same call. The batch number and entry id are kept in ProtocoloPagamentoOnline as
 * "lote/lancamento", which the query, cancel and release steps parse back.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12
{
    /// <summary>
    /// Through IVisualizacaoDeJsonPagamento, the inclusion body can also be built for display
    /// without sending anything.
    /// </summary>
    public class RemessaPagamentoOnlinePagBbV12 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        /// <summary>
        /// DesserializarSucesso fills the property with this name through reflection, with the raw
        /// reply body, when the success type declares it.
        /// </summary>
        private const string PropriedadeJsonRetorno = "JsonRetorno";
        /// <summary>
        /// One pattern, dd-MM-yyyy with invariant culture, is used both to write dataPagamento in
        /// requests and to parse dates read back from query replies.
        /// </summary>
        private const string FormatoDaDataDePagamento = "dd-MM-yyyy";
        /// <summary>
        /// Joins batch number and entry id in the protocol; for example, batch "55" and entry "7"
        /// give "55/7".
        /// </summary>
        private const char SeparadorDoProtocolo = '/';
        /// <summary>
        /// EhLoteNaoEncontrado looks for this error code; a release reply carrying it marks the
        /// documents as waiting for release instead of filling them with the raw errors.
        /// </summary>
        private const string CodigoDeErroLoteNaoEncontrado = "3031";
        /// <summary>
        /// This text is added to the documents when a release reply reports the batch as not found.
        /// </summary>
        private const string MensagemDeLoteAguardandoLiberacao = "Lote ainda não disponível para liberação no banco; pagamento aguardando liberação, tente liberar novamente em alguns instantes";

        /// <summary>
        /// Maps the API's estadoLancamento to a SituacaoDaOcorrenciaEnum and a description;
        /// inclusion, query and cancellation replies all use it.
        /// </summary>
        private readonly TabelaEstadoLancamentoPagBbV12 _tabelaDeEstadoDoLancamento;

        /// <summary>
        /// All requests below go through the one ComunicadorWebService created here, so each step
        /// overwrites its token, URI and parameters before calling it.
        /// </summary>
        public RemessaPagamentoOnlinePagBbV12()
        {
            ComunicadorWebService = new PagamentoOnlinePagBbComunicadorV12();
            PagamentoOnlineApi = new PagamentoOnlinePagBbApiV12();
            _tabelaDeEstadoDoLancamento = new TabelaEstadoLancamentoPagBbV12();
        }

        /// <summary>
        /// Builds the inclusion JSON with no network call; returns null for an empty list or for
        /// PedidoDeBaixaDeCobranca, and throws for processes that have no preview.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            ValidarTipoDePagamento(documentos);

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    // The first document supplies the batch id, contract and debit account for the
                    // whole batch.
                    return documentos.Any() ? ObterCorpoDaInclusaoDoLote(documentos, documentos.First()) : null;

                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return null;
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);
            }
        }

        /// <summary>
        /// Every branch returns the same list it received, with situation, messages, errors and
        /// JSON filled in on each document.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            var documentos = PagamentoOnline.DocumentosPagamento;

            ValidarTipoDePagamento(documentos);

            // A non-empty result is the token error message; every document receives it and no
            // payment request is made.
            var erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
            {
                documentos.ForEach(d => d.ErrosPagamento.Add(erroToken));
                return documentos;
            }

            // This must come after the token step, which leaves the communicator pointed at
            // WsUriToken; here the base URI goes back to WsUriRegistro and the fresh token is
            // copied in.
            PreencherDadosParaComunicacao();

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    EnviarLoteDePixQrCode(documentos);
                    return documentos;

                case EnumTipoProcessoWebService.ConsultarPagamento:
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    ConsultarLotesDePixQrCode(documentos);
                    return documentos;

                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    CancelarLotesDePixQrCode(documentos);
                    return documentos;

                case EnumTipoProcessoWebService.LiberarPagamento:
                    LiberarLotesDePixQrCode(documentos);
                    return documentos;
                default:
                    // Any process not listed throws instead of returning the documents.
                    throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para a API [{PagamentoOnlineApi.DescricaoApi}]!");
            }
        }

        private void ValidarTipoDePagamento(List<DocumentoPagamento> documentos)
        {
            // Collects the distinct descriptions of every non-Pix-QR-code type; one such document
            // aborts the whole call with an exception, so a mixed list sends nothing.
            var tiposNaoSuportados = documentos
                .Where(c => c.TipoPagamento != EnumTipoPagamentoOnline.PagamentoPixQrCode)
                .GroupBy(c => c.TipoPagamento.GetDescription())
                .Select(c => c.Key)
                .ToList();

            if (tiposNaoSuportados.Any())
                throw new Exception($"Tipo de pagamento [{string.Join(",", tiposNaoSuportados)}] não implementado para a API [{PagamentoOnlineApi.DescricaoApi}]; essa API atende somente lançamentos de Pix QrCode (Copia e Cola)");
        }

        private void EnviarLoteDePixQrCode(List<DocumentoPagamento> documentos)
        {
            // An empty list sends no request and leaves nothing to release.
            if (!documentos.Any())
                return;

            var documentoBase = documentos.First();
            var corpo = ObterCorpoDaInclusaoDoLote(documentos, documentoBase);

            EnviarInclusaoDoLote(corpo, documentos, complementoUrl: "lotes/pix");
        }

        private string ObterChavePix(DocumentoPagamento documento)
        {
            // QrCodePix is used when it is not blank, otherwise LinkUrlPix; the result is trimmed
            // and is null when both are null.
            return string.IsNullOrEmpty(documento.QrCodePix?.Trim()) ? documento.LinkUrlPix?.Trim() : documento.QrCodePix.Trim();
        }

        private JsonObject ObterCorpoDaInclusaoDoLote(List<DocumentoPagamento> documentos, DocumentoPagamento documento)
        {
            // The batch debits the first document's account; agency and account keep only the
            // digits before any hyphen, via ObterSomenteNumeros.
            var contaDaVez = documento.ContaSacado;
            return new JsonObject
            {
                ["idLote"] = documento.SequencialPagamentoOnline,
                ["numeroContrato"] = ObterNumeroDoContrato(documento),
                ["numeroAgenciaDebito"] = ObterSomenteNumeros(contaDaVez.NumeroDaAgencia),
                ["numeroContaDebito"] = ObterSomenteNumeros(contaDaVez.NumeroDaConta),
                ["lancamentos"] = documentos.Select(ObterLancamentoPix).Cast<object>().ToList()
            };
        }

        private JsonObject ObterLancamentoPix(DocumentoPagamento documento)
        {
            return new JsonObject
            {
                ["idLancamento"] = documento.SequencialPagamentoOnline,
                ["dataPagamento"] = documento.DataPagamento.ToString(FormatoDaDataDePagamento, CultureInfo.InvariantCulture),
                ["valorLancamento"] = documento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(casasDecimais: 2),
                ["tipoChavePix"] = TipoDeChavePixPagBbEnum.CopiaECola.To<int>(),
                ["chavePIX"] = ObterChavePix(documento)
            };
        }

        private string ObterNumeroDoContrato(DocumentoPagamento documento)
        {
            // A blank agreement number throws, which aborts inclusion, release, query and
            // cancellation alike, because all of them need the contract.
            if (string.IsNullOrEmpty(documento.NumeroConvenio?.Trim()))
                throw new Exception($"Número do convênio não informado no contrato; a API [{PagamentoOnlineApi.DescricaoApi}] exige o número do contrato PagBB");

            // Only the digits of the trimmed agreement number are sent as the contract.
            return documento.NumeroConvenio.Trim().SomenteNumeros();
        }

        /// <summary>
        /// Envia a inclusão do lote e, em seguida, solicita a liberação do débito no banco
        /// </summary>
        private void EnviarInclusaoDoLote(JsonObject corpo, List<DocumentoPagamento> documentos, string complementoUrl, bool ehPrimeiraTentativa = true)
        {
            // The inclusion is a POST of the batch body to the complement URL, relative to
            // WsBaseUri.
            var retornoWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, corpo, complementoUrl);
            // The raw body is read before conversion so it can be logged even when parsing fails;
            // it is empty when the reply is not an IRestResponse.
            var jsonRetorno = (retornoWebService as IRestResponse)?.Content ?? string.Empty;

            var retorno = ConverterRetornoEmResposta<RetornoSucessoInclusaoLotePixPagBbV12>(retornoWebService);
            // The request body and the reply are stored on every document before the outcome is
            // interpreted, so failed attempts are logged too.
            RegistrarComunicacao(documentos, corpo, jsonRetorno);

            // A success fills the documents; an error goes first to the token retry, and only when
            // that does not handle it are the errors written.
            if (retorno is RetornoSucessoInclusaoLotePixPagBbV12 sucesso)
            {
                PreencherDadosDaInclusao(documentos, sucesso);
            }
            else if (!TentarRenovarTokenERepetir(retorno, documentos, repetir: () => EnviarInclusaoDoLote(corpo, documentos, complementoUrl, ehPrimeiraTentativa: false), ehPrimeiraTentativa))
            {
                PreencherErros(retorno, documentos);
            }
        }

        private void PreencherDadosDaInclusao(List<DocumentoPagamento> documentos, RetornoSucessoInclusaoLotePixPagBbV12 sucesso)
        {
            // A single batch number is resolved for the whole reply and set on every document,
            // including rejected ones.
            var numeroDoLote = ObterNumeroDoLote(sucesso, documentos);

            foreach (var documento in documentos)
            {
                // The entry can be null when the reply has several entries and none matches; a
                // null entry counts as accepted.
                var lancamento = ObterLancamentoDaResposta(sucesso, documento);

                documento.LotePagamento = numeroDoLote;

                // A rejected entry gets its own errors, the batch errors, the Rejeitado situation
                // and the table description, and gets no new protocol, so it is never released.
                if (LancamentoFoiRejeitado(lancamento))
                {
                    lancamento.erros.ForEach(documento.ErrosPagamento.Add);
                    PreencherErrosDoLote(documento, sucesso.listaErrosLote);
                    documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                    documento.MensagemPagamento = _tabelaDeEstadoDoLancamento.ObterDescricaoPor(lancamento.estadoLancamento);
                    continue;
                }

                // Without a returned identifier, the document's sequential is used; for example,
                // batch "55" and sequential 7 give the protocol "55/7".
                var identificadorLancamento = lancamento?.identificadorLancamento ?? documento.SequencialPagamentoOnline.ToString();
                documento.ProtocoloPagamentoOnline = ComporProtocolo(numeroDoLote, identificadorLancamento);
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }

            // Only documents accepted here go on to release; LiberarLote narrows them further by
            // movement instruction.
            var documentosAceitos = documentos.Where(c => c.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Agendado).ToList();
            LiberarLote(documentosAceitos, numeroDoLote);
        }

        private string ComporProtocolo(string numeroDoLote, string identificadorDoLancamento)
        {
            return $"{numeroDoLote}{SeparadorDoProtocolo}{identificadorDoLancamento}";
        }

        /// <summary>
        /// Returns LotePagamento when it is filled, otherwise the text before the first separator
        /// of the protocol; a protocol without '/' gives an empty string, and the document is then
        /// treated as having no batch.
        /// </summary>
        private string ObterLoteDoProtocolo(DocumentoPagamento documento)
        {
            if (!string.IsNullOrEmpty(documento.LotePagamento?.Trim()))
                return documento.LotePagamento.Trim();

            var protocolo = documento.ProtocoloPagamentoOnline?.Trim();
            if (string.IsNullOrEmpty(protocolo) || !protocolo.Contains(SeparadorDoProtocolo.ToString()))
                return string.Empty;

            return protocolo.Split(SeparadorDoProtocolo)[0];
        }

        /// <summary>
        /// Returns the text after the first separator, or the whole protocol when there is none;
        /// for example, "55/7" and "7" both give "7", and a missing protocol gives empty.
        /// </summary>
        private string ObterLancamentoDoProtocolo(DocumentoPagamento documento)
        {
            var protocolo = documento.ProtocoloPagamentoOnline?.Trim();

            if (string.IsNullOrEmpty(protocolo))
                return string.Empty;

            var partes = protocolo.Split(SeparadorDoProtocolo);
            return partes.Length > 1 ? partes[1] : protocolo;
        }

        private string ObterNumeroDoLote(RetornoSucessoInclusaoLotePixPagBbV12 sucesso, List<DocumentoPagamento> documentos)
        {
            // The preference order is numeroLote, then idLote, then the first document's
            // sequential, which is the idLote the request sent.
            if (!string.IsNullOrEmpty(sucesso.numeroLote?.Trim()))
                return sucesso.numeroLote.Trim();

            return !string.IsNullOrEmpty(sucesso.idLote?.Trim()) ? sucesso.idLote.Trim() : documentos.First().SequencialPagamentoOnline.ToString();
        }

        private LancamentoPixIncluidoPagBbV12 ObterLancamentoDaResposta(RetornoSucessoInclusaoLotePixPagBbV12 sucesso, DocumentoPagamento documento)
        {
            // With a single entry in the reply, it is matched without comparing ids.
            if (sucesso.listaLancamentos.Count == 1)
                return sucesso.listaLancamentos.First();

            // Compares the digits before any hyphen in idLancamento with the sequential; for
            // example, "7-1" becomes "7" and matches sequential 7.
            return sucesso.listaLancamentos.FirstOrDefault(c => ObterSomenteNumeros(c.idLancamento) == documento.SequencialPagamentoOnline.ToString());
        }

        private bool LancamentoFoiRejeitado(LancamentoPixIncluidoPagBbV12 lancamento)
        {
            // A missing entry is not treated as rejected, so the document stays scheduled.
            if (lancamento == null)
                return false;

            // An entry is rejected when it carries any error or when its state maps to Rejeitado
            // in the table.
            return lancamento.erros.Any() || _tabelaDeEstadoDoLancamento.ObterSituacaoPor(lancamento.estadoLancamento) == SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        /// <summary>
        /// Libera o débito do lote na API de Pagamentos do BeldeLor após a inclusão
        /// </summary>
        private void LiberarLote(List<DocumentoPagamento> documentos, string numeroDoLote)
        {
            // Only documents whose instruction is InclusaoDePagamento are released; with none, or
            // with a blank batch number, no PUT is sent.
            var documentosLiberaveis = documentos.Where(c => c.InstrucaoMovimentoRemessa == EnumCodigosDoMovimentoGenerico.InclusaoDePagamento).ToList();

            if (!documentosLiberaveis.Any() || string.IsNullOrEmpty(numeroDoLote))
                return;

            EnviarLiberacaoDoLote(documentosLiberaveis, numeroDoLote);
        }

        private void LiberarLotesDePixQrCode(List<DocumentoPagamento> documentos)
        {
            // Each document is queried first, which refreshes SituacaoPagamento. Those now
            // AguardandoLiberacao are grouped by batch, so one PUT goes out per batch.
            var pendentes = ConsultarLancamentos(documentos, "solicitar a liberação do lote")
                .Where(d => d.SituacaoPagamento == SituacaoDaOcorrenciaEnum.AguardandoLiberacao)
                .GroupBy(ObterLoteDoProtocolo);

            foreach (var grupo in pendentes)
            {
                // Settings are reset before each batch, because the queries and earlier retries
                // change the communicator's parameters and may renew the token.
                PreencherDadosParaComunicacao();
                EnviarLiberacaoDoLote(grupo.ToList(), grupo.Key);
            }
        }

        private void EnviarLiberacaoDoLote(List<DocumentoPagamento> documentos, string numeroDoLote, bool ehPrimeiraTentativa = true)
        {
            // The contract parameter is added for this request only; restoring it afterwards keeps
            // later calls on PagamentoOnline.ParametrosApi.
            ComunicadorWebService.ParametrosApi = ObterParametrosComContrato(documentos.First());
            var retornoWebService = ComunicadorWebService.ExecutarRequisicao(Method.PUT, null, $"lotes/{numeroDoLote}/liberacoes");
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            var retorno = ConverterRetornoEmResposta<RetornoSucessoLiberacaoLotePagBbV12>(retornoWebService);
            var jsonRetorno = (retornoWebService as IRestResponse)?.Content ?? string.Empty;
            // Only the reply is stored; the PUT has no body, so JsonEnviadoNaApi keeps whatever it
            // held before.
            documentos.ForEach(d => d.JsonRetornoApi = jsonRetorno);

            if (retorno is RetornoSucessoLiberacaoLotePagBbV12)
            {
                // A successful release sets every document in the group to Agendado.
                documentos.ForEach(d => d.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado);
            }
            else if (!TentarRenovarTokenERepetir(retorno, documentos, repetir: () => EnviarLiberacaoDoLote(documentos, numeroDoLote, ehPrimeiraTentativa: false), ehPrimeiraTentativa))
            {
                // A batch-not-found code is recorded as a waiting state with a fixed message
                // instead of the raw error list.
                if (EhLoteNaoEncontrado(retorno))
                {
                    RegistrarLoteAguardandoLiberacao(documentos);
                    return;
                }

                PreencherErros(retorno, documentos);
            }
        }

        private List<IParametroApi> ObterParametrosComContrato(DocumentoPagamento documento)
        {
            // Copies PagamentoOnline.ParametrosApi, with null treated as an empty list, so adding
            // "contrato" never changes the shared list; throws when the agreement number is blank.
            var parametros = new List<IParametroApi>(PagamentoOnline.ParametrosApi ?? new List<IParametroApi>())
            {
                new ParametroApi { Nome = "contrato", Valor = ObterNumeroDoContrato(documento) }
            };

            return parametros;
        }

        private IRestResponse RequisitarLancamentosDoLote(DocumentoPagamento documento, string numeroDoLote)
        {
            ComunicadorWebService.ParametrosApi = ObterParametrosComContrato(documento);
            var retornoWebService = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, $"lotes/{numeroDoLote}/pix/lancamentos");
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            // The cast lets the caller read Content as well as convert the reply.
            return (IRestResponse)retornoWebService;
        }

        private bool EhLoteNaoEncontrado(object resposta)
        {
            // True only for an error reply whose Erros list has an entry whose trimmed codigo
            // equals the not-found code.
            return resposta is RetornoErroPagBbV12 erro && erro.Erros != null && erro.Erros.Any(e => e.codigo?.Trim() == CodigoDeErroLoteNaoEncontrado);
        }

        private void RegistrarLoteAguardandoLiberacao(List<DocumentoPagamento> documentos)
        {
            // Every document gets the waiting message, whichever process is running.
            documentos.ForEach(d => d.ErrosPagamento.Add(MensagemDeLoteAguardandoLiberacao));

            // During LiberarPagamento the situation is left as the query set it; in the inclusion
            // flow, scheduled documents are moved to AguardandoLiberacao.
            if (ProcessoWebService == EnumTipoProcessoWebService.LiberarPagamento)
                return;

            documentos.ForEach(d => d.SituacaoPagamento = SituacaoDaOcorrenciaEnum.AguardandoLiberacao);
        }

        /// <summary>
        /// Consulta o estado atual dos lançamentos no banco, atualizando situação e mensagem de cada documento
        /// </summary>
        private void ConsultarLotesDePixQrCode(List<DocumentoPagamento> documentos)
        {
            // Liquidado documents are skipped and get no request and no changes.
            var pendentes = documentos.Where(c => c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado).ToList();
            ConsultarLancamentos(pendentes, "consultar o estado do lançamento");
        }

        private List<DocumentoPagamento> ConsultarLancamentos(List<DocumentoPagamento> documentos, string operacao)
        {
            // Documents without a batch get an error naming the operation and are left out of the
            // requests.
            var lancamentosConsultaveis = ObterDocumentosComLote(documentos, operacao);

            foreach (var documento in lancamentosConsultaveis)
            {
                // Settings are reset before every document, since a token retry or contract swap
                // in the previous query changes the communicator.
                PreencherDadosParaComunicacao();
                // One GET goes out per document, even when several share a batch.
                ConsultarLancamentosDoLote(documento, ObterLoteDoProtocolo(documento));
            }

            // Returns the documents that were actually queried, so release can filter them by
            // their refreshed situation.
            return lancamentosConsultaveis;
        }

        private List<DocumentoPagamento> ObterDocumentosComLote(List<DocumentoPagamento> documentos, string operacao)
        {
            // A document has a batch when LotePagamento is filled or the protocol contains the
            // separator.
            var semLote = documentos.Where(c => string.IsNullOrEmpty(ObterLoteDoProtocolo(c))).ToList();
            semLote.ForEach(d => d.ErrosPagamento.Add($"Lançamento sem lote de pagamento registrado na API; não é possível {operacao}"));

            return documentos.Except(semLote).ToList();
        }

        /// <summary>
        /// Consulta os lançamentos de um lote e atualiza a situação do documento
        /// </summary>
        private void ConsultarLancamentosDoLote(DocumentoPagamento documento, string numeroDoLote, bool ehPrimeiraTentativa = true)
        {
            // The raw response is kept, besides the converted one, so its body can be stored on
            // the document.
            var retorno = RequisitarLancamentosDoLote(documento, numeroDoLote);
            var retornoWebService = ConverterRetornoEmResposta<RetornoSucessoConsultaLancamentosPixPagBbV12>(retorno);

            // The reply body is stored whether or not the query succeeded.
            documento.JsonRetornoApi = retorno?.Content ?? string.Empty;

            if (retornoWebService is RetornoSucessoConsultaLancamentosPixPagBbV12 sucesso)
            {
                PreencherDadosDaConsulta(documento, sucesso);
            }
            else
            {
                // The helpers work on lists, so this one document is wrapped in a single-item
                // list.
                var documentosDoLote = new List<DocumentoPagamento> { documento };
                if (TentarRenovarTokenERepetir(retornoWebService, documentosDoLote, repetir: () => ConsultarLancamentosDoLote(documento, numeroDoLote, ehPrimeiraTentativa: false), ehPrimeiraTentativa))
                    return;

                PreencherErros(retornoWebService, documentosDoLote);
            }
        }

        private void PreencherDadosDaConsulta(DocumentoPagamento documento, RetornoSucessoConsultaLancamentosPixPagBbV12 sucesso)
        {
            var lancamento = ObterLancamentoConsultado(sucesso, documento);
            // An entry missing from the reply only adds an error; situation and message stay as
            // they were.
            if (lancamento == null)
            {
                documento.ErrosPagamento.Add($"Lançamento [{ObterLancamentoDoProtocolo(documento)}] não retornado na consulta do lote [{ObterLoteDoProtocolo(documento)}]");
                return;
            }

            // Situation, message, authentication and paid amount are replaced with the values of
            // the entry returned.
            documento.SituacaoPagamento = _tabelaDeEstadoDoLancamento.ObterSituacaoPor(lancamento.estadoLancamento);
            documento.MensagemPagamento = _tabelaDeEstadoDoLancamento.ObterDescricaoPor(lancamento.estadoLancamento);
            documento.AutenticacaoPagamento = lancamento.autenticacaoPagamento;
            documento.ValorPago = lancamento.valorPago;

            if (lancamento.erros.Any())
                lancamento.erros.ForEach(documento.ErrosPagamento.Add);

            PreencherErrosDoLote(documento, sucesso.listaErrosLote);
            // The payment date is replaced only when the reply carries one in a format that can be
            // parsed.
            PreencherDataDePagamentoSeInformada(documento, lancamento.dataPagamento);
            // This must run after the situation is set, because the return check reads the Estorno
            // state just written.
            ConsultarDevolucaoSeNecessario(documento);
        }

        private void PreencherErrosDoLote(DocumentoPagamento documento, List<ErroDoLotePixPagBbV12> errosDoLote)
        {
            // A null list is ignored, and entries with blank text are skipped; the rest are added
            // as "[codigo] texto".
            if (errosDoLote == null)
                return;

            errosDoLote.Where(c => !string.IsNullOrEmpty(c.textoOcorrenciaErroLote?.Trim())).ToList()
                .ForEach(c => documento.ErrosPagamento.Add($"[{c.codigoOcorrenciaErroLote}] {c.textoOcorrenciaErroLote.Trim()}"));
        }

        private LancamentoPixConsultadoPagBbV12 ObterLancamentoConsultado(RetornoSucessoConsultaLancamentosPixPagBbV12 sucesso, DocumentoPagamento documento)
        {
            // An exact match on the trimmed identificadorLancamento comes first, then a match on
            // digits. For example, protocol "55/7" with idLancamento "7-2" matches, because both
            // sides reduce to "7".
            var identificador = ObterLancamentoDoProtocolo(documento);
            var lancamento = sucesso.listaLancamentos.FirstOrDefault(c => !string.IsNullOrEmpty(c.identificadorLancamento) && c.identificadorLancamento.Trim() == identificador);
            if (lancamento != null)
                return lancamento;

            return sucesso.listaLancamentos.FirstOrDefault(c => ObterSomenteNumeros(c.idLancamento) == ObterSomenteNumeros(identificador));
        }

        private void PreencherDataDePagamentoSeInformada(DocumentoPagamento documento, string dataPagamento)
        {
            if (string.IsNullOrEmpty(dataPagamento?.Trim()))
                return;

            // A date that does not fit dd-MM-yyyy is ignored, and the earlier DataPagamento is
            // kept.
            if (!DateTime.TryParseExact(dataPagamento.Trim(), FormatoDaDataDePagamento, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dataConvertida))
                return;

            documento.DataPagamento = dataConvertida;
        }

        /// <summary>
        /// Consulta as devoluções do lançamento quando ele foi estornado
        /// </summary>
        private void ConsultarDevolucaoSeNecessario(DocumentoPagamento documento)
        {
            // Only entries whose state maps to Estorno trigger the extra returns query.
            if (documento.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Estorno)
                return;

            ConsultarDevolucaoDoLancamento(documento, ObterComplementoUrlDeDevolucao(documento));
        }

        private string ObterComplementoUrlDeDevolucao(DocumentoPagamento documento)
        {
            var numeroDoLote = ObterLoteDoProtocolo(documento);
            var identificadorDoLancamento = ObterLancamentoDoProtocolo(documento);
            // For protocol "55/7" the URL is "lotes/55/pix/lancamentos/7/devolucoes".
            return $"lotes/{numeroDoLote}/pix/lancamentos/{identificadorDoLancamento}/devolucoes";
        }

        private void ConsultarDevolucaoDoLancamento(DocumentoPagamento documento, string complementoUrl, bool ehPrimeiraTentativa = true)
        {
            ComunicadorWebService.ParametrosApi = ObterParametrosComContrato(documento);
            var retornoWebService = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            // The returns reply is not stored in JsonRetornoApi, so the lot query body stays
            // there.
            var retorno = ConverterRetornoEmResposta<RetornoSucessoDevolucaoPagBbV12>(retornoWebService);

            if (retorno is RetornoSucessoDevolucaoPagBbV12 sucesso)
            {
                PreencherDadosDaDevolucao(documento, sucesso);
            }
            else
            {
                var documentosDoLote = new List<DocumentoPagamento> { documento };
                if (TentarRenovarTokenERepetir(retorno, documentosDoLote, repetir: () => ConsultarDevolucaoDoLancamento(documento, complementoUrl, ehPrimeiraTentativa: false), ehPrimeiraTentativa))
                    return;

                PreencherErros(retorno, documentosDoLote);
            }
        }

        private void PreencherDadosDaDevolucao(DocumentoPagamento documento, RetornoSucessoDevolucaoPagBbV12 sucesso)
        {
            // With no returns listed, the message is left unchanged.
            if (sucesso.listaDevolucoes == null || !sucesso.listaDevolucoes.Any())
                return;

            var descricoesDasDevolucoes = sucesso.listaDevolucoes
                .Select(devolucao => ObterDescricaoDaDevolucao(devolucao))
                .ToList();

            // The return descriptions are added after the existing state message, separated by
            // spaces.
            documento.MensagemPagamento = $"{documento.MensagemPagamento} {string.Join(" ", descricoesDasDevolucoes)}";
        }

        private string ObterDescricaoDaDevolucao(DevolucaoPixPagBbV12 devolucao)
        {
            // Each return appears as "[devolução: amount em timestamp - state text]", with the
            // amount in en-US culture and two decimals.
            return $"[devolução: {devolucao.valorPagamentoDevolvido.FormatarValorEmFormatoCulturaEnUsComDecimais(casasDecimais: 2)} em {devolucao.timestampDevolucao} - {devolucao.textoEstadoLancamento}]";
        }

        private void CancelarLotesDePixQrCode(List<DocumentoPagamento> documentos)
        {
            // Documents without a batch get an error; each remaining document gets its own
            // cancellation PUT.
            foreach (var documento in ObterDocumentosComLote(documentos, "solicitar o cancelamento"))
            {
                PreencherDadosParaComunicacao();
                EnviarCancelamento(documento, ObterComplementoUrlDeCancelamento(documento));
            }
        }

        private string ObterComplementoUrlDeCancelamento(DocumentoPagamento documento)
        {
            var numeroDoLote = ObterLoteDoProtocolo(documento);
            var identificadorDoLancamento = ObterLancamentoDoProtocolo(documento);

            // An empty entry id happens when LotePagamento is set but there is no protocol; the
            // whole batch is then cancelled instead of one entry.
            return string.IsNullOrEmpty(identificadorDoLancamento)
                ? $"lotes/{numeroDoLote}/cancelamentos"
                : $"lotes/{numeroDoLote}/cancelamentos/lancamentos/{identificadorDoLancamento}";
        }

        /// <summary>
        /// The reply body is stored on the document before the outcome is interpreted.
        /// </summary>
        private void EnviarCancelamento(DocumentoPagamento documento, string complementoUrl, bool ehPrimeiraTentativa = true)
        {
            ComunicadorWebService.ParametrosApi = ObterParametrosComContrato(documento);
            var retornoWebService = ComunicadorWebService.ExecutarRequisicao(Method.PUT, null, complementoUrl);
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            var retorno = ConverterRetornoEmResposta<RetornoSucessoCancelamentoPagBbV12>(retornoWebService);
            // The cancellation body stored here replaces any earlier reply on the document.
            documento.JsonRetornoApi = (retornoWebService as IRestResponse)?.Content ?? string.Empty;

            if (retorno is RetornoSucessoCancelamentoPagBbV12 sucesso)
            {
                PreencherDadosDoCancelamento(documento, sucesso);
            }
            else
            {
                var documentosDoLote = new List<DocumentoPagamento> { documento };
                if (TentarRenovarTokenERepetir(retorno, documentosDoLote, repetir: () => EnviarCancelamento(documento, complementoUrl, ehPrimeiraTentativa: false), ehPrimeiraTentativa))
                    return;

                PreencherErros(retorno, documentosDoLote);
            }
        }

        private void PreencherDadosDoCancelamento(DocumentoPagamento documento, RetornoSucessoCancelamentoPagBbV12 sucesso)
        {
            var identificador = ObterLancamentoDoProtocolo(documento);
            // The entry is matched by trimmed identifier first; when the reply holds exactly one
            // entry, that entry is used as the fallback.
            var lancamento = sucesso.lancamentos.FirstOrDefault(c => !string.IsNullOrEmpty(c.identificadorLancamento) && c.identificadorLancamento.Trim() == identificador);

            if (lancamento == null && sucesso.lancamentos.Count == 1)
                lancamento = sucesso.lancamentos.First();

            // Entry errors are added and the method stops, leaving situation and message
            // unchanged.
            if (lancamento != null && lancamento.erros.Any())
            {
                lancamento.erros.ForEach(documento.ErrosPagamento.Add);
                return;
            }

            // The entry's own state is used when it was found, otherwise the request state. A
            // state missing from the table is recorded as Cancelado.
            var estado = lancamento?.estadoLancamento ?? sucesso.estadoRequisicao;
            documento.SituacaoPagamento = _tabelaDeEstadoDoLancamento.EstadoConhecido(estado) ? _tabelaDeEstadoDoLancamento.ObterSituacaoPor(estado) : SituacaoDaOcorrenciaEnum.Cancelado;
            documento.MensagemPagamento = _tabelaDeEstadoDoLancamento.ObterDescricaoPor(estado);
        }

        /// <summary>
        /// Every document in the batch stores the same serialized request and the same reply.
        /// </summary>
        private void RegistrarComunicacao(List<DocumentoPagamento> documentos, JsonObject corpo, string jsonRetorno)
        {
            documentos.ForEach(d =>
            {
                d.JsonEnviadoNaApi = corpo.ToString();
                d.JsonRetornoApi = jsonRetorno;
            });
        }

        /// <summary>
        /// Se a API recusar a autenticação, renova o token uma única vez e repete o processo
        /// </summary>
        /// <returns>Verdadeiro quando a renovação do token foi tentada (com a repetição do processo ou o registro do motivo, na renovação sem êxito)</returns>
        private bool TentarRenovarTokenERepetir(object resposta, List<DocumentoPagamento> documentos, Action repetir, bool ehPrimeiraTentativa)
        {
            // Only errors flagged ErroToken, meaning HTTP 401, are handled here; anything else
            // returns false so that the caller writes the errors.
            if (!(resposta is RetornoErroPagBbV12 erro) || !erro.ErroToken)
                return false;

            // On the repeated attempt no second renewal is made; the refusal is recorded, and true
            // stops the caller from adding PreencherErros as well.
            if (!ehPrimeiraTentativa)
            {
                documentos.ForEach(d => d.ErrosPagamento.Add($"{erro.codigo} - autenticação recusada pela API após a renovação do token: {erro.message}"));
                return true;
            }

            // Clearing the cached token forces ObterEPreencherTokenSeNecessario to request a new
            // one instead of reusing the refused one.
            DescartarToken();
            var mensagemToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(mensagemToken))
            {
                documentos.ForEach(d => d.ErrosPagamento.Add(mensagemToken));
                return true;
            }

            // Obtaining the token left the communicator pointed at the token URI, so the
            // registration settings must be restored before the repeat.
            PreencherDadosParaComunicacao();
            // The repeat passes ehPrimeiraTentativa false, which limits each operation to one
            // renewal.
            repetir.Invoke();
            return true;
        }

        private void DescartarToken()
        {
            PagamentoOnline.Token = string.Empty;
            PagamentoOnline.ValidadeToken = DateTime.MinValue;
        }

        private void PreencherErros(object resposta, List<DocumentoPagamento> documentos)
        {
            // Replies that are not errors add nothing.
            if (!(resposta is RetornoErroPagBbV12 erro))
                return;

            if (erro.Erros != null && erro.Erros.Any())
            {
                erro.Erros.ForEach(e =>
                {
                    // An entry without codigo gives "[status] - mensagem". Otherwise it gives, for
                    // example, "400 - [X - m: Ocorrencia:o]". Every message is added to every
                    // document.
                    var mensagem = string.IsNullOrEmpty(e.codigo) ? $"[{erro.codigo}] - {e.mensagem}" : $"{erro.codigo} - [{e.codigo} - {e.mensagem}: Ocorrencia:{e.ocorrencia}]";
                    documentos.ForEach(d => d.ErrosPagamento.Add(mensagem));
                });
            }
            else
                documentos.ForEach(d => d.ErrosPagamento.Add($"{erro.codigo} - {erro.message}"));
        }

        private object ConverterRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse)retorno;
            // A body returned as an escaped JSON string is unescaped before parsing.
            // This lets it be read as JSON; any other body is kept as it is.
            var retornoWebService = LimparConteudo(resposta.Content);

            // Statuses 200, 201, 202 and 204 count as success; every other status, including 401,
            // becomes a RetornoErroPagBbV12.
            switch ((int)resposta.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                case (int)HttpStatusCode.Created:
                case (int)HttpStatusCode.Accepted:
                case (int)HttpStatusCode.NoContent:
                    return DesserializarSucesso<T>(retornoWebService);

                default:
                    var erro = DesserializarErro(retornoWebService, resposta.ErrorMessage);
                    // codigo is set to the HTTP status number, replacing any codigo read from the
                    // body.
                    erro.codigo = ((int)resposta.StatusCode).ToString();
                    // Only 401 marks the error as a token error, which enables the single renewal.
                    erro.ErroToken = (int)resposta.StatusCode == (int)HttpStatusCode.Unauthorized;
                    return erro;
            }
        }

        private object DesserializarSucesso<T>(string conteudo)
        {
            // An empty or blank body, such as a 204 reply, yields a new T from its parameterless
            // constructor instead of parsing.
            var retorno = string.IsNullOrWhiteSpace(conteudo) ? Activator.CreateInstance<T>() : JsonConvert.DeserializeObject<T>(conteudo);
            // A T without a JsonRetorno property is simply not filled.
            var propriedadeJsonRetorno = typeof(T).GetProperty(PropriedadeJsonRetorno);
            propriedadeJsonRetorno?.SetValue(retorno, conteudo);
            return retorno;
        }

        private RetornoErroPagBbV12 DesserializarErro(string conteudo, string mensagemDeErro)
        {
            // A body with no '{' is not parsed; the error keeps the transport ErrorMessage as its
            // message and the raw body as JsonRetorno.
            if (string.IsNullOrEmpty(conteudo) || !conteudo.Contains("{"))
                return new RetornoErroPagBbV12 { message = mensagemDeErro, JsonRetorno = conteudo };

            // A body that deserializes to null still yields an error object, so the caller can set
            // its codigo.
            var retorno = JsonConvert.DeserializeObject<RetornoErroPagBbV12>(conteudo) ?? new RetornoErroPagBbV12();
            retorno.JsonRetorno = conteudo;
            return retorno;
        }

        private string LimparConteudo(string conteudo)
        {
            var texto = conteudo ?? string.Empty;
            var aparado = texto.Trim();
            // A trimmed body of more than one character, wrapped in double quotes, is parsed as a
            // JSON string; for example, a quoted, escaped object comes back as the plain object
            // text.
            if (aparado.Length > 1 && aparado.StartsWith("\"") && aparado.EndsWith("\""))
                return JsonConvert.DeserializeObject<string>(aparado) ?? string.Empty;

            // An unquoted body is returned as received, untrimmed.
            return texto;
        }

        /// <summary>
        /// Copies token, registration URI, keys, certificate, environment and parameters from
        /// PagamentoOnline, undoing any change left by a token request or a contract swap.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            // The stored certificate is cast to X509Certificate2, as the communicator expects.
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;
        }

        private string ObterValorDoParametro(string nome)
        {
            // The lookup trims the name and ignores case; the value comes back trimmed, or null
            // when the parameter is missing.
            var parametro = PagamentoOnline.ParametrosApi?.FirstOrDefault(x => string.Equals(x.Nome?.Trim(), nome, StringComparison.OrdinalIgnoreCase));
            return parametro?.Valor?.Trim();
        }

        private string ObterSomenteNumeros(string valor)
        {
            // Keeps the digits of the part before the first hyphen; for example, "1234-5" gives
            // "1234", and a blank or null value gives an empty string.
            return string.IsNullOrEmpty(valor?.Trim()) ? string.Empty : valor.Split('-')[0].SomenteNumeros();
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            // A non-empty token whose expiry is still ahead is reused, and null means no error.
            if (!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now)
                return null;

            // Sending the communicator to WsUriToken leaves it there, so callers run
            // PreencherDadosParaComunicacao before the next request.
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            var retornoToken = ComunicadorWebService.ObterToken(null);

            // Any result other than TokenPagBbV12 counts as failure, and its ToString is returned
            // as the error message.
            if (!(retornoToken is TokenPagBbV12 tokenBb))
                return retornoToken.ToString();

            // The token is stored as "token_type access_token", and its expiry is now plus
            // expires_in seconds; for example, 600 gives ten minutes.
            PagamentoOnline.Token = tokenBb.token_type + " " + tokenBb.access_token;
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenBb.expires_in);
            return null;
        }

        /// <summary>
        /// Clearing the cached token forces a real token request; on success, the returned text
        /// includes the new token.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PagamentoOnline.Token = string.Empty;
            PagamentoOnline.ValidadeToken = DateTime.MinValue;

            var mensagemErro = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(mensagemErro) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + PagamentoOnline.Token + "]" : mensagemErro;
        }

        /// <summary>
        /// Results are already written onto the documents, so PagamentoOnline is returned
        /// unchanged.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        protected internal override object Credenciamento()
        {
            // This API always throws on credentialing.
            throw new Exception($"API não possui credenciamento!");
        }
    }
}
