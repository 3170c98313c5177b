/*
 * Queries and releases online API payments by grouping selected payments by their source contract
 * and running each group through a shared API client, `_pagamentoOnline`. Both public entry points
 * follow the same path. They reload the selection with ObterPagamentoSelecaoDoBanco and split it
 * by situation and transfer type. The allowed part is converted to DocumentoPagamento and handed
 * to ProcessarDocumentosRegistradosNaApi. That method configures the client from the contract and
 * processes one document at a time, blocking each before its call, then unblocks the whole batch
 * at the end. Every rejected or failed payment becomes a PagamentoExcessao in the returned list,
 * so callers read outcomes from that list rather than from thrown exceptions, except where noted
 * below.
 */
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Runs a query for each contract group, with retornosSimulados passed down to the client
        /// configuration. Missing contracts and contracts not flagged PagamentoOnlineApi are
        /// reported under ProcessoEnvio, and their payments are skipped.
        /// </summary>
        public List<PagamentoExcessao> ConsultarPagamentoComRetornoSimulado(List<PagamentoSelecao> pagamentos, List<string> retornosSimulados, Action<int, int, string> barraProgresso = null)
        {
            var excessoes = new List<PagamentoExcessao>();

            try
            {
                // Payments from several contracts can arrive together; each group needs its own
                // contract credentials and partner lookup.
                var pagamentosAgrupadosPorConta = pagamentos.GroupBy(x => x.ContratoOrigem);
                // The accounting-period restriction is fetched once and shared by every group.
                var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

                foreach (var pagamentosPorContrato in pagamentosAgrupadosPorConta)
                {
                    // ObterPor is called with its second argument set to true.
                    var contrato = _servicoDoContrato.ObterPor(pagamentosPorContrato.Key, true);
                    if (contrato == null)
                    {
                        var excessao = $"Contrato de Nº [{pagamentosPorContrato.Key}] não cadastrado";
                        var pagamentoExcessao = ObterPagamentoExcessao(pagamentosPorContrato.ToList(), ProcessoEnvio, false, excessao);

                        excessoes.AddRange(pagamentoExcessao);
                        continue;
                    }

                    if (!contrato.PagamentoOnlineApi)
                    {
                        var excessao = $"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para pagamento online via API";
                        var pagamentoExcessao = ObterPagamentoExcessao(pagamentosPorContrato.ToList(), ProcessoEnvio, false, excessao);

                        excessoes.AddRange(pagamentoExcessao);
                        continue;
                    }

                    var pagamentosDoContratoAtual = pagamentosPorContrato.ToList();
                    // Only distinct, non-empty CardCodes are sent to the partner lookup. For
                    // example, codes "C1", "", "C1" and "C2" become ["C1", "C2"].
                    var cardCodes = pagamentosDoContratoAtual
                        .Where(p => !string.IsNullOrEmpty(p.CardCode))
                        .GroupBy(x => x.CardCode)
                        .Select(x => x.Key)
                        .ToList();
                    var parceiros = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contrato.TipoDeEnderecoEnum, cardCodes);
                    // Partners are looked up with this contract's TipoDeEnderecoEnum, so each
                    // group gets addresses of the type its contract uses.
                    var excessoesConsultaPagamento = ConsultarPagamento(pagamentosDoContratoAtual, parceiros, contrato, restricaoDeLancamento, retornosSimulados, barraProgresso);
                    excessoes.AddRange(excessoesConsultaPagamento);
                }
            }
            catch (Exception e)
            {
                // Any failure aborts the whole call, and exceptions already collected for earlier
                // contracts are dropped. Only the message is kept in the new exception.
                throw new Exception(e.Message);
            }

            return excessoes;
        }

        /// <summary>
        /// Queries one contract's payments. The three lists below feed the same three classifier
        /// calls, so they sort the reloaded payments using the same criteria.
        /// </summary>
        private List<PagamentoExcessao> ConsultarPagamento(List<PagamentoSelecao> pagamentos, List<Parceiro> parceiros, ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, List<string> retornosSimulados, Action<int, int, string> barraProgresso = null)
        {
            // Situations from which a query is allowed.
            var situacaoPermitida = new List<BoletoSituacao>()
            {
                BoletoSituacao.Agendado,
                BoletoSituacao.Remessa,
                BoletoSituacao.AguardandoLiberacao,
                BoletoSituacao.VinculadoOp
            };

            // A second situation list that also admits Liquidado and Estorno but not
            // AguardandoLiberacao. It is passed to the classifiers alongside the first.
            var situacaoPermitidaParaLiquidado = new List<BoletoSituacao>()
            {
                BoletoSituacao.Agendado,
                BoletoSituacao.Remessa,
                BoletoSituacao.Liquidado,
                BoletoSituacao.Estorno,
                BoletoSituacao.VinculadoOp
            };

            // The TED_CIP, TED_STR and DOC transfer types, converted to int for the classifiers.
            // Release passes an empty list here instead.
            var semTipoDeTransferenciaTedDoc = new List<int>()
            {
                TiposDeTransferenciaEnum.TED_CIP.To<int>(),
                TiposDeTransferenciaEnum.TED_STR.To<int>(),
                TiposDeTransferenciaEnum.DOC.To<int>()
            };

            var excessoes = new List<PagamentoExcessao>();

            // The classification works on the reloaded records rather than on the caller's list.
            var pagamentosDoBanco = ObterPagamentoSelecaoDoBanco(pagamentos);
            var pagamentosComSituacaoNaoPermitida = ObterPagamentosComSituacaoNaoPemitidaParaPagamentoOnline(pagamentosDoBanco,
                situacaoPermitida, situacaoPermitidaParaLiquidado, semTipoDeTransferenciaTedDoc);

            var pagamentosNaoPermitidosParaPagamentoOnlineDoBanco = ObterPagamentosNaoPemitidosParaPagamentoOnline(pagamentosDoBanco,
                situacaoPermitida, situacaoPermitidaParaLiquidado, semTipoDeTransferenciaTedDoc);

            var pagamentoPermitidosDoBanco = ObterPagamentosPemitidosParaPagamentoOnline(pagamentosDoBanco, situacaoPermitida, situacaoPermitidaParaLiquidado, semTipoDeTransferenciaTedDoc);

            // Situation rejections pass true with a null message, while the no-protocol rejections
            // below pass false with explicit text.
            excessoes.AddRange(ObterPagamentoExcessao(pagamentosComSituacaoNaoPermitida, ProcessoConsulta, true, null));
            var excessaoPagamento = "Documento sem protocolo de pagamento online,  não permitido para CONSULTA de pagamento online por API";
            excessoes.AddRange(ObterPagamentoExcessao(pagamentosNaoPermitidosParaPagamentoOnlineDoBanco, ProcessoConsulta, false, excessaoPagamento));

            // The conversion returns a tuple: Item1 holds the documents that can be sent and Item2
            // holds the conversion failures, which are added to the exceptions here.
            var documentosConvertidos = ConverPagamentoSelecaoEmDocumentoPagamento(pagamentoPermitidosDoBanco, parceiros, contrato, ProcessoConsulta);
            var documentosPagamento = documentosConvertidos.Item1;
            excessoes.AddRange(documentosConvertidos.Item2);

            // "Consultando" is only the verb shown in the progress message.
            var retorno = ProcessarDocumentosRegistradosNaApi(documentosPagamento, contrato, ProcessoConsulta, "Consultando", restricaoDeLancamento, retornosSimulados, barraProgresso);
            excessoes.AddRange(retorno);

            return excessoes;
        }

        /// <summary>
        /// Releases payments that are awaiting release. Unlike the query, errors for one contract
        /// are caught per group and become exceptions for that group only, so other contracts
        /// continue.
        /// </summary>
        public List<PagamentoExcessao> LiberarPagamento(List<PagamentoSelecao> pagamentos, Action<int, int, string> barraProgresso = null)
        {
            // Only AguardandoLiberacao can be released. This single list is passed as both
            // situation parameters further down.
            var situacaoPermitida = new List<BoletoSituacao>() { BoletoSituacao.AguardandoLiberacao };
            var semTipoDeTransferenciaTedDoc = new List<int>();

            var pagamentosDoBanco = ObterPagamentoSelecaoDoBanco(pagamentos);
            var excessoes = ObterExcessoesDePagamentosNaoLiberaveis(pagamentosDoBanco, situacaoPermitida, semTipoDeTransferenciaTedDoc);

            // The same situation list is passed twice, so both situation checks apply the same
            // rule.
            var pagamentoPermitidosDoBanco = ObterPagamentosPemitidosParaPagamentoOnline(pagamentosDoBanco, situacaoPermitida, situacaoPermitida, semTipoDeTransferenciaTedDoc);

            // When nothing is releasable, no contracts, partners or restriction are loaded and
            // only the rejections are returned.
            if (!pagamentoPermitidosDoBanco.Any()) return excessoes;

            var codigosContratos = pagamentoPermitidosDoBanco.Select(p => p.ContratoOrigem).Distinct().ToArray();
            var contratos = _servicoDoContrato.ObterComParametrosApiPor(codigosContratos);
            // ToDictionary throws on a repeated Codigo. This line sits outside the per-group try,
            // so a repeated code fails the whole call.
            var contratosDict = contratos.ToDictionary(c => c.Codigo);
            // Partners are loaded once per address type across all contracts instead of once per
            // contract.
            var parceiros = ObterParceirosPorTipoDeEndereco(pagamentoPermitidosDoBanco, contratosDict.Values);
            var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

            foreach (var contratoGrupo in pagamentoPermitidosDoBanco.GroupBy(x => x.ContratoOrigem))
            {
                try
                {
                    // If the code is missing from the dictionary, contrato stays null and the
                    // validation on the next line throws. The catch then records "não encontrado"
                    // for the group.
                    contratosDict.TryGetValue(contratoGrupo.Key, out var contrato);

                    ValidarContratoParaLiberacao(contrato, contratoGrupo.Key);

                    // This key is always present, because the dictionary was built from the
                    // address types of all loaded contracts, and this contract is one of them.
                    var parceiro = parceiros[contrato.TipoDeEnderecoEnum];
                    var retorno = LiberarPagamento(contratoGrupo.ToList(), contrato, parceiro, barraProgresso, restricaoDeLancamento);
                    excessoes.AddRange(retorno);
                }
                catch (Exception e)
                {
                    // Every payment in the group receives the same message, whether the failure
                    // came from validation or from the release itself.
                    excessoes.AddRange(ObterPagamentoExcessao(contratoGrupo.ToList(), ProcessoLiberacao, false, e.Message));
                }
            }

            return excessoes;
        }

        /// <summary>
        /// Throws instead of returning a result, so that the caller's per-group catch turns the
        /// message into exceptions for the group.
        /// </summary>
        private void ValidarContratoParaLiberacao(ContratoBancarioDePagamento contrato, int codigoDoContrato)
        {
            if (contrato == null)
                throw new Exception($"Contrato de Nº [{codigoDoContrato}] não encontrado");

            if (!contrato.PagamentoOnlineApi)
                throw new Exception($"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para pagamento online via API");
        }

        /// <summary>
        /// Issues one partner query per distinct address type, each with the card codes of all
        /// payments. For example, three contracts using two address types lead to two queries, and
        /// each query receives every code.
        /// </summary>
        private Dictionary<TipoDeEnderecoEnum, List<Parceiro>> ObterParceirosPorTipoDeEndereco(
            List<PagamentoSelecao> pagamentos,
            IEnumerable<ContratoBancarioDePagamento> contratos)
        {
            var parceirosCodigos = pagamentos.Where(p => !string.IsNullOrEmpty(p.CardCode))
                .Select(p => p.CardCode)
                .Distinct()
                .ToList();
            // Distinct is required because ToDictionary would throw if two contracts shared an
            // address type.
            return contratos.Select(c => c.TipoDeEnderecoEnum)
                .Distinct()
                .ToDictionary(tipo => tipo, tipo => _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(tipo, parceirosCodigos));
        }

        /// <summary>
        /// Releases one contract's payments. Releases never use simulated returns.
        /// </summary>
        private List<PagamentoExcessao> LiberarPagamento(List<PagamentoSelecao> pagamentosPermitidos, ContratoBancarioDePagamento contrato,
            List<Parceiro> parceiros, Action<int, int, string> barraProgresso, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var documentosPagamentoConvertido = ConverPagamentoSelecaoEmDocumentoPagamento(pagamentosPermitidos, parceiros, contrato, ProcessoLiberacao);
            // The conversion's failure list is reused as the accumulator, so API exceptions are
            // appended to the same instance.
            var excessoes = documentosPagamentoConvertido.Item2;

            // "Liberando" is only the verb shown in the progress message.
            var retorno = ProcessarDocumentosRegistradosNaApi(documentosPagamentoConvertido.Item1, contrato, ProcessoLiberacao, "Liberando", restricaoDeLancamento, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados(), barraProgresso);
            excessoes.AddRange(retorno);

            return excessoes;
        }

        /// <summary>
        /// Builds the release rejections in the same way ConsultarPagamento builds query
        /// rejections, but with the release message and ProcessoLiberacao.
        /// </summary>
        private List<PagamentoExcessao> ObterExcessoesDePagamentosNaoLiberaveis(List<PagamentoSelecao> pagamentosDoBanco, List<BoletoSituacao> situacaoPermitida, List<int> semTipoDeTransferenciaTedDoc)
        {
            var pagamentosComSituacaoNaoPermitida = ObterPagamentosComSituacaoNaoPemitidaParaPagamentoOnline(pagamentosDoBanco,
                situacaoPermitida, situacaoPermitida, semTipoDeTransferenciaTedDoc);

            var pagamentosNaoPermitidosParaPagamentoOnlineDoBanco = ObterPagamentosNaoPemitidosParaPagamentoOnline(pagamentosDoBanco,
                situacaoPermitida, situacaoPermitida, semTipoDeTransferenciaTedDoc);

            var excessoes = ObterPagamentoExcessao(pagamentosComSituacaoNaoPermitida, ProcessoLiberacao, true, null);

            excessoes.AddRange(ObterPagamentoExcessao(pagamentosNaoPermitidosParaPagamentoOnlineDoBanco, ProcessoLiberacao, false,
                $"Documento sem protocolo de pagamento online, não permitido para LIBERAÇÃO de pagamento online por API"));

            return excessoes;
        }

        /// <summary>
        /// Runs the configured client over the documents one by one. Ordering matters:
        /// configuration happens first, per-document processing (which blocks each payment) comes
        /// next, then the simulated-send occurrences, the contract update and finally one unblock
        /// of every document in the batch.
        /// </summary>
        private List<PagamentoExcessao> ProcessarDocumentosRegistradosNaApi(
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            string processo,
            string acaoEmAndamento,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            List<string> retornosSimulados,
            Action<int, int, string> barraProgresso)
        {
            var excessoes = new List<PagamentoExcessao>();
            // The client implementation is chosen by the contract's VersaoApi.
            var apiRegistro = _servicoApiDePagamentoOnline.ObterPor(contrato.VersaoApi);
            // The shared `_pagamentoOnline` instance is reconfigured here for every batch.
            // Settings left by a previous contract are overwritten before any document is sent.
            ConfigurarPagamentoOnline(contrato, apiRegistro, retornosSimulados, processo);

            var progressoContador = 0;
            var totalProcessar = documentos.Count();

            var pagamentosEnviadosParaSimulacaoDeApi = new List<PagamentoSelecao>();
            foreach (var pagamento in documentos)
            {
                progressoContador++;
                // The callback receives the total, then the 1-based position, then the text. For
                // example, with 4 documents the third call is (4, 3, ...).
                if (barraProgresso != null)
                {
                    var tipoPagamento = pagamento.TipoPagamento.GetDescription();
                    barraProgresso(totalProcessar, progressoContador, $"Aguarde....{acaoEmAndamento} o Pagamento [{tipoPagamento}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");
                }

                var excessoesNoProcessamento = ProcessarConsultaOuLiberacao(pagamento, contrato, processo, barraProgresso, progressoContador, totalProcessar, restricaoDeLancamento, pagamentosEnviadosParaSimulacaoDeApi);
                excessoes.AddRange(excessoesNoProcessamento);
            }
            // Payments collected during simulation are handed on once, after the whole loop rather
            // than per document.
            GerarOcorrenciaDoEnvioSimulado(pagamentosEnviadosParaSimulacaoDeApi, processo);
            AtualizaContratoDadosApi(contrato, apiRegistro);

            // Documents that already failed were unblocked individually in the catch below. They
            // are unblocked again here along with all the others.
            var pagamentosParaBloqueio = documentos.Select(ConverterParaBloqueio).ToList();
            _servicoDeBloqueioDePagamento.Desbloquear(pagamentosParaBloqueio, ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

            return excessoes;
        }

        /// <summary>
        /// Copies the contract's credentials, endpoints, environment and layout onto the shared
        /// client.
        /// </summary>
        private void ConfigurarPagamentoOnline(ContratoBancarioDePagamento contrato, IPagamentoOnlineApi apiRegistro, List<string> retornosSimulados, string processo)
        {
            // Token, refresh token and validity are read from the contract.
            _pagamentoOnline.Token = contrato.TokenApi;
            _pagamentoOnline.RefreshToken = contrato.RefreshTokenApi;
            _pagamentoOnline.BancoCodigo = apiRegistro.BancoCodigo;
            _pagamentoOnline.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _pagamentoOnline.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _pagamentoOnline.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _pagamentoOnline.CodigoApi = contrato.VersaoApi;
            _pagamentoOnline.ValidadeToken = contrato.ValidadeTokenApi.To<DateTime>();
            _pagamentoOnline.WsUriRegistro = contrato.UrlProcessoApi;
            _pagamentoOnline.WsUriToken = contrato.UrlTokenApi;
            _pagamentoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi;
            _pagamentoOnline.LayoutCodigo = contrato.CodigoDoLayoutDaRemessa;
            // The certificate step runs only when ConfigurarSimulacaoDoProcessoSeNecessario
            // returns false.
            PreencherParametroApiCasoNecessario(contrato);
            if (!ConfigurarSimulacaoDoProcessoSeNecessario(contrato, retornosSimulados, processo))
                PreencherCertificadoSeNecessario(contrato, apiRegistro, _pagamentoOnline);
        }

        /// <summary>
        /// Processes one document: it blocks the payment, sends it and reads the first entry of the
        /// client's document list. Any exception unblocks the payment and becomes a single
        /// exception built from the document's DocumentoOrigem, cast to PagamentoSelecao.
        /// </summary>
        private List<PagamentoExcessao> ProcessarConsultaOuLiberacao(
            DocumentoPagamento pagamento,
            ContratoBancarioDePagamento contrato,
            string processo,
            Action<int, int, string> barraProgresso,
            int progressoContador,
            int totalProcessar,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            List<PagamentoSelecao> pagamentosDoEnvioSimulado)
        {
            var pagamentoParaBloqueio = ConverterParaBloqueio(pagamento);
            try
            {
                // The block is placed before the send. On success it is left in place until the
                // batch-wide unblock in the caller.
                _servicoDeBloqueioDePagamento.Bloquear(new List<PagamentoParaBloqueio> { pagamentoParaBloqueio }, ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

                // The shared list is cleared before each send, because the code below reads index
                // 0 as this document's result.
                _pagamentoOnline.DocumentosPagamento.Clear();

                var operacao = ObterOperacao(pagamento, processo);
                ProcessarEnvioNoWebService(new List<DocumentoPagamento> { pagamento }, operacao);

                // In simulation, any process other than a query records the payment and returns no
                // exceptions without reading a response. A simulated query still falls through and
                // processes the response.
                if (EmSimulacaoDeApi && processo != ProcessoConsulta)
                {
                    pagamentosDoEnvioSimulado.Add(PrepararPagamentoDoEnvioSimulado(pagamento));
                    return new List<PagamentoExcessao>();
                }

                // The response is processed with the same progress values, and with false as the
                // final argument.
                var documentoPagamentoOnline = _pagamentoOnline.DocumentosPagamento[0];
                var excessoesDoProcessamentoOnline = ProcessarRetornoPagamentoOnline(documentoPagamentoOnline, processo, contrato, restricaoDeLancamento, barraProgresso, progressoContador, totalProcessar, false);

                // A simulated query is recorded only after its response has been processed, so a
                // failure there leaves it out of the occurrence list.
                if (EmSimulacaoDeApi)
                    pagamentosDoEnvioSimulado.Add(PrepararPagamentoDoEnvioSimulado(pagamento));

                return excessoesDoProcessamentoOnline;
            }
            catch (Exception exc)
            {
                // Only this document is unblocked here. The caller still includes it in the final
                // batch unblock.
                _servicoDeBloqueioDePagamento.Desbloquear(new List<PagamentoParaBloqueio> { pagamentoParaBloqueio }, ProcessamentoOrigemEnum.ProcessamentoApiPagamento);
                return ObterPagamentoExcessao(new List<PagamentoSelecao> { (PagamentoSelecao)pagamento.DocumentoOrigem }, processo, false,
                    exc.Message);
            }
        }
    }
}
