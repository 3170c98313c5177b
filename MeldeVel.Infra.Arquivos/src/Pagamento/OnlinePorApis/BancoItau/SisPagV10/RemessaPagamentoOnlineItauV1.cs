/*
 * Sends Pix payments to the bank's SisPag REST API and queries their status, writing each outcome
 * back onto the DocumentoPagamento objects held by PagamentoOnline. ProcessarNoWebService first
 * makes sure a token is stored. Then, for each document, it validates the payment type, builds the
 * JSON body, points the shared ComunicadorWebService at the registration URI and posts or gets the
 * request. ConverteRetornoEmResposta turns the HTTP status and body into a success or error
 * object, and PreencherDadosDaResposta copies that object onto the document, renewing the token
 * and repeating the call on a 401. Token fetching and requests share one communicator, so its URI
 * and credentials are reloaded before each request.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10
{
    public class RemessaPagamentoOnlineItauV1 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        public RemessaPagamentoOnlineItauV1()
        {
            // The same communicator instance serves both token requests and payment requests.
            // Whichever of ObterEPreencherTokenSeNecessario or PreencherDadosParaComunicacao ran
            // last decides which URI and token it carries.
            ComunicadorWebService = new PagamentoOnlineItauComunicadorV1();
            PagamentoOnlineApi = new PagamentoOnlineItauApiV1();
        }

        /// <summary>
        /// Builds the bodies that a registration would send, without calling the API, so they can
        /// be inspected. Only RegistroPixPagamento has a view, and any other process throws. Every
        /// document is validated before any body is built, so one boleto or arrecadação document
        /// makes the whole call throw.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroPixPagamento)
                throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);

            documentos.ForEach(ValidaSeNecessarioTipoDePagamento);

            return documentos.Select(ObterJsonCorpoApi).CorpoUnicoOuLista();
        }

        /// <summary>
        /// Both supported processes follow the same shape: one token step for the whole batch, then
        /// one request per document in list order. The same list is returned after its documents
        /// have been filled in place, and any other process throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            string erroToken;
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    // If the token cannot be obtained, no request is sent. Every document receives
                    // the same error text, and its situation is left as it was.
                    erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    foreach (var documentoPagamento in PagamentoOnline.DocumentosPagamento)
                    {
                        // Throws for boleto and arrecadação payments, which ends the loop.
                        // Documents before it keep the results already written, and later ones are
                        // not sent.
                        ValidaSeNecessarioTipoDePagamento(documentoPagamento);
                        var objCorpo = ObterJsonCorpoApi(documentoPagamento);
                        // The request JSON is kept on the document before sending, so it is
                        // recorded even when the call fails.
                        documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();
                        // This must follow the token step, because fetching a token leaves the
                        // communicator pointed at WsUriToken. This call switches it back to
                        // WsUriRegistro and loads the current token and this document's TxIdPix.
                        PreencherDadosParaComunicacao(documentoPagamento);
                        EnviarPagamento(objCorpo, documentoPagamento);
                    }

                    return PagamentoOnline.DocumentosPagamento;
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    // Same flow as registration, but the request is a GET addressed by the
                    // protocol the bank returned when the payment was sent.
                    erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    foreach (var documentoPagamento in PagamentoOnline.DocumentosPagamento)
                    {
                        ValidaSeNecessarioTipoDePagamento(documentoPagamento);
                        var objCorpo = ObterJsonCorpoApi(documentoPagamento);
                        documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();
                        PreencherDadosParaComunicacao(documentoPagamento);
                        ConsultarPagamento(objCorpo, documentoPagamento);
                    }

                    return PagamentoOnline.DocumentosPagamento;
                default:
                    throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{PagamentoOnlineApi.BancoCodigo}]!");
            }
        }

        /// <summary>
        /// Only boleto and arrecadação are refused here; every other payment type goes on to body
        /// building.
        /// </summary>
        private void ValidaSeNecessarioTipoDePagamento(DocumentoPagamento documentoPagamento)
        {
            if (documentoPagamento.TipoPagamento == EnumTipoPagamentoOnline.PagamentoArrecadacao
                || documentoPagamento.TipoPagamento == EnumTipoPagamentoOnline.PagamentoBoleto)
                throw new Exception($"Erro: Modalidade de pagamento [{documentoPagamento.TipoPagamento.GetDescription()}] não implementada para esse banco");
        }

        /// <summary>
        /// The path embeds ProtocoloPagamentoOnline, which PreencherDadosDaResposta fills from the
        /// bank's payment id, so a document never registered yields the path "pagamentos_sispag/".
        /// The registration body is handed to the GET request as well.
        /// </summary>
        private void ConsultarPagamento(object objCorpo, DocumentoPagamento documentoPagamento)
        {
            string urlEmpresaIdentificacao = $"pagamentos_sispag/{documentoPagamento.ProtocoloPagamentoOnline}";

            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, objCorpo, urlEmpresaIdentificacao);

            // A null response is recorded as an empty string.
            var contentResposta = ((IRestResponse)resposta)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = contentResposta;

            PreencherDadosDaRespostaConsulta(objCorpo, documentoPagamento, resposta);
        }

        /// <summary>
        /// Parses with the query success type, and every branch passes ehConsulta true, so a 401
        /// retry repeats the query rather than sending a new payment.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoPagamento documentoPagamento,
            object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno, true);

            switch (resposta)
            {
                case RetornoSucessoSisPagItauV10 sisPagItauRetornoSucesso:
                    PreencherDadosDaResposta(objCorpo, documentoPagamento, resposta, true);
                    break;
                case RetornoSucessoConsultaSisPagItauV10 sisPagItauRetornoSucessoConsulta:
                    PreencherDadosDaResposta(objCorpo, documentoPagamento, resposta, true);
                    break;
                default:
                    PreencherDadosDaResposta(objCorpo, documentoPagamento, resposta, true);
                    break;
            }
        }

        /// <summary>
        /// Posts the body to the transferencias path. Both branches pass ehConsulta false, so a
        /// token retry re-sends the payment.
        /// </summary>
        private void EnviarPagamento(object objCorpo, DocumentoPagamento documentoPagamento)
        {
            var urlTransferencia = "transferencias";

            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, urlTransferencia);

            var contentResposta = ((IRestResponse)resposta)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = contentResposta;

            var respostaImplementada = ConverteRetornoEmResposta(resposta);
            switch (respostaImplementada)
            {
                case RetornoSucessoSisPagItauV10 sisPagItauRetornoSucesso:
                    PreencherDadosDaResposta(objCorpo, documentoPagamento, respostaImplementada);
                    break;
                default:
                    PreencherDadosDaResposta(objCorpo, documentoPagamento, respostaImplementada);
                    break;
            }
        }

        /// <summary>
        /// Maps the HTTP status to a typed object: a success type for 200 and 201, otherwise
        /// RetornoErroSisPagItauV10 with codigo set to the status number. ehConsulta only chooses
        /// which success type the body is read into.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehConsulta = false)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                    if (ehConsulta)
                    {
                        var respostaSucessoSispag =
                            new JsonDeserializer().Deserialize<RetornoSucessoConsultaSisPagItauV10>(resposta);
                        // When deserialization filled the Data member, that inner object is
                        // returned; otherwise the top-level object is returned.
                        var dataSucesso = respostaSucessoSispag.Data ?? respostaSucessoSispag;

                        return dataSucesso;
                    }

                    var respostaSucessoRegistro =
                        new JsonDeserializer().Deserialize<RetornoSucessoSisPagItauV10>(resposta);
                    var dataSucessoRegistro = respostaSucessoRegistro.Data ?? respostaSucessoRegistro;

                    return dataSucessoRegistro;
                // The body is parsed only when it is non-empty and contains a brace; plain-text or
                // empty bodies fall back to the client's ErrorMessage. The status then overwrites
                // codigo, so a 403 gives "403".
                case 400:
                case 403:
                    var retornoErroReq = new RetornoErroSisPagItauV10();
                    if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                    {
                        retornoErroReq = new JsonDeserializer().Deserialize<RetornoErroSisPagItauV10>(resposta);
                    }
                    else
                    {
                        retornoErroReq.mensagem = resposta.ErrorMessage;
                    }

                    retornoErroReq.codigo = ((int)resposta.StatusCode).ToString();
                    return retornoErroReq;
                // Handled like 400, but marks ErroToken, which makes PreencherDadosDaResposta
                // renew the token and repeat the call.
                case 401:
                    var retornoErroAut = new RetornoErroSisPagItauV10();
                    if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                    {
                        retornoErroAut = new JsonDeserializer().Deserialize<RetornoErroSisPagItauV10>(resposta);
                    }
                    else
                    {
                        retornoErroAut.mensagem = resposta.ErrorMessage;
                    }

                    retornoErroAut.ErroToken = true;
                    retornoErroAut.codigo = ((int)resposta.StatusCode).ToString();
                    return retornoErroAut;
                // Any other status, such as 404 or 500, lands here. Without a JSON body, the
                // message is ErrorMessage, or StatusDescription when that is null.
                default:
                    var retornoErro = new RetornoErroSisPagItauV10();
                    if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                    {
                        retornoErro = new JsonDeserializer().Deserialize<RetornoErroSisPagItauV10>(resposta);
                    }
                    else
                    {
                        retornoErro.mensagem = resposta.ErrorMessage ?? resposta.StatusDescription;
                    }

                    retornoErro.codigo = ((int)resposta.StatusCode).ToString();
                    return retornoErro;
            }
        }

        /// <summary>
        /// Copies the parsed response onto the document. Success types set situation, message, lot,
        /// protocol, amount and date. Error types mark the document Rejeitado and add error texts,
        /// except for a 401, which renews the token and repeats the call.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoPagamento documentoPagamento,
            object resposta, bool ehConsulta = false)
        {
            switch (resposta)
            {
                case RetornoSucessoSisPagItauV10 pixItauRetornoSucesso:
                    // Registration success: the situation is derived from the status text and the
                    // payment type. CodPagamento is stored as the protocol that ConsultarPagamento
                    // later puts in its path.
                    documentoPagamento.SituacaoPagamento = ObterStatusRetornoPix(
                        pixItauRetornoSucesso.StatusPagamento,
                        documentoPagamento.TipoPagamento);
                    documentoPagamento.MensagemPagamento = pixItauRetornoSucesso.tipo_pagamento;
                    documentoPagamento.LotePagamento = pixItauRetornoSucesso.numero_lote;
                    documentoPagamento.ProtocoloPagamentoOnline = pixItauRetornoSucesso.CodPagamento;
                    documentoPagamento.ValorPago = pixItauRetornoSucesso.valor_pagamento;
                    documentoPagamento.DataPagamento = pixItauRetornoSucesso.data_pagamento;
                    break;
                case RetornoSucessoConsultaSisPagItauV10 pixItauRetornoSucesso:
                    var dadosPagamento = pixItauRetornoSucesso.dados_pagamento;
                    documentoPagamento.SituacaoPagamento = ObterStatusRetornoPix(
                        pixItauRetornoSucesso.dados_pagamento.status,
                        documentoPagamento.TipoPagamento);
                    documentoPagamento.MensagemPagamento = dadosPagamento.tipo_pagamento;
                    documentoPagamento.LotePagamento = dadosPagamento.numero_lote;
                    documentoPagamento.ProtocoloPagamentoOnline = dadosPagamento.id_pagamento;
                    documentoPagamento.ValorPago = dadosPagamento.valor_pagamento;
                    documentoPagamento.DataPagamento = dadosPagamento.data_pagamento;

                    // Rejection reasons are added only for a rejected payment, one error per entry
                    // of motivo_rejeicao.
                    if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado)
                    {
                        dadosPagamento.motivo_rejeicao.ForEach(m =>
                            documentoPagamento.ErrosPagamento.Add(m.descricao_motivo));
                    }

                    break;
                case RetornoErroSisPagItauV10 pixItauRetornoErro:
                    // The stored token is cleared first, so a 401 renews it even before its stored
                    // expiry and the retry goes with the new token.
                    if (pixItauRetornoErro.ErroToken)
                    {
                        PagamentoOnline.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // After renewal the communicator still points at the token URI, so
                            // registration data is reloaded before the retry. The retry's own
                            // result is written by the nested call, so this branch sets nothing
                            // else.
                            PreencherDadosParaComunicacao(documentoPagamento);
                            if (ehConsulta)
                            {
                                ConsultarPagamento(objCorpo, documentoPagamento);
                            }
                            else
                            {
                                EnviarPagamento(objCorpo, documentoPagamento);
                            }
                        }
                        else
                        {
                            // A failed renewal rejects only this document, using the token error
                            // text.
                            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                            documentoPagamento.ErrosPagamento.Add(erroToken);
                        }
                    }
                    else if (pixItauRetornoErro.campos?.Any() == true)
                    {
                        // Each field error adds its own line; for example, campo "agencia", valor
                        // "12" and mensagem "invalid" give "[agencia:12] - invalid".
                        pixItauRetornoErro.campos.ForEach(erro =>
                        {
                            var mensagemCampo = $"[{erro.campo}:{erro.valor}] - {erro.mensagem}";
                            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                            documentoPagamento.ErrosPagamento.Add(mensagemCampo);
                        });
                    }
                    else
                    {
                        // Without field details, the text is the code and the message, such as
                        // "400 - " followed by the bank's text. Here codigo is the HTTP status set
                        // in ConverteRetornoEmResposta.
                        var mensagemErro = pixItauRetornoErro.codigo + " - " + pixItauRetornoErro.mensagem;
                        documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                        documentoPagamento.ErrosPagamento.Add(mensagemErro);
                    }

                    break;
            }
        }

        /// <summary>
        /// Maps the bank's status text by exact, case-sensitive match, and any other text,
        /// including null, becomes Rejeitado. Inclusion statuses depend on the payment type:
        /// "Incluido" for a TransferenciaPix gives Liquidado, while for a non-Pix type it gives
        /// Agendado.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterStatusRetornoPix(string statusPagamento,
            EnumTipoPagamentoOnline tipoPagamento)
        {
            switch (statusPagamento)
            {
                case "Incluido":
                case "Sucesso":
                case "Inclusão Online":
                case "Sucesso (pre-autorizado)":
                    return ObterSituacaoDeInclusaoComSucesso(tipoPagamento);
                case "Pendente de autorização":
                case "Pendente de efetivacao":
                case "Pendente de alteração/exclusão":
                    return SituacaoDaOcorrenciaEnum.Agendado;
                case "Efetuado":
                case "Autorizado":
                case "Efetivação":
                case "Efetuados":
                    return SituacaoDaOcorrenciaEnum.Liquidado;
                default:
                    return SituacaoDaOcorrenciaEnum.Rejeitado;
            }
        }

        private SituacaoDaOcorrenciaEnum ObterSituacaoDeInclusaoComSucesso(EnumTipoPagamentoOnline tipoPagamento)
        {
            return PagamentoPix(tipoPagamento) ? SituacaoDaOcorrenciaEnum.Liquidado : SituacaoDaOcorrenciaEnum.Agendado;
        }

        /// <summary>
        /// True only for TransferenciaPix and PagamentoPixQrCode.
        /// </summary>
        private static bool PagamentoPix(EnumTipoPagamentoOnline tipoPagamento)
        {
            return tipoPagamento == EnumTipoPagamentoOnline.TransferenciaPix ||
                   tipoPagamento == EnumTipoPagamentoOnline.PagamentoPixQrCode;
        }

        /// <summary>
        /// Loads connection data for a payment request: the registration URI in place of the token
        /// URI, the currently stored token, credentials, certificate and the document's TxIdPix as
        /// identifier. The explicit cast throws if Certificado holds a non-null object of another
        /// type.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoPagamento documentoPagamento)
        {
            ComunicadorWebService.Token = PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;
            ComunicadorWebService.Identificador = documentoPagamento.TxIdPix;
        }

        /// <summary>
        /// Builds the body in a fixed order: value, date as four-digit year, month and day,
        /// receiver account or key, receiver identity, QR code, SeuNumero as referencia_empresa,
        /// then payer. A QR code payment gets emv and txid in place of the account, key and
        /// receiver fields, since those fill methods return early when QrCodePix is set.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoPagamento documentoPagamento)
        {
            var jsonCorpo = new JsonObject();

            PreencherValor(jsonCorpo, documentoPagamento);

            jsonCorpo.Add("data_pagamento", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd"));

            PreencherContaOuChaveFornecedor(jsonCorpo, documentoPagamento);

            PreencherDadosRecebedor(jsonCorpo, documentoPagamento);

            PreencherQrCode(jsonCorpo, documentoPagamento);

            jsonCorpo.Add("referencia_empresa", documentoPagamento.SeuNumero);

            PreencherPagador(jsonCorpo, documentoPagamento);

            return jsonCorpo;
        }

        private void PreencherQrCode(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            if (string.IsNullOrEmpty(documentoPagamento.QrCodePix))
                return;

            objCorpo.Add("emv", documentoPagamento.QrCodePix);

            // txid is only ever added next to emv; without QrCodePix it is left out even when
            // TxIdPix is set.
            if (!string.IsNullOrEmpty(documentoPagamento.TxIdPix))
            {
                objCorpo.Add("txid", documentoPagamento.TxIdPix);
            }
        }

        private void PreencherPagador(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            // Payer data comes from ContaSacado and Sacado, with the agency padded to 4 and the
            // account to 8 characters with leading zeros. For example, agency "123" becomes "0123"
            // and account "123456" becomes "00123456". PadLeft never truncates, so longer values
            // go as they are.
            var pagador = new JsonObject
            {
                {"tipo_conta", ObterTipoDeConta(documentoPagamento.ContaSacado)},
                {"agencia", ObterAgencia(documentoPagamento.ContaSacado).PadLeft(4, '0')},
                {"conta", ObterConta(documentoPagamento.ContaSacado).PadLeft(8, '0')},
                {"tipo_pessoa", ObterTipoInscricao(documentoPagamento.Sacado)},
                {"documento", ObterInscricao(documentoPagamento.Sacado)},
                {"modulo_sispag", "Fornecedores"},
            };

            objCorpo.Add("pagador", pagador);
        }

        private void PreencherDadosRecebedor(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            if (!string.IsNullOrEmpty(documentoPagamento.QrCodePix))
                return;

            // Type and number come from the third party when InscricaoTerceiro is filled,
            // otherwise from Cendente.
            objCorpo.Add("tipo_de_identificacao_do_recebedor", ObterTipoInscricaoRecebedor(documentoPagamento));
            objCorpo.Add("identificacao_recebedor", ObterInscricaoRecebedor(documentoPagamento));
        }

        private string ObterTipoInscricaoRecebedor(DocumentoPagamento documento)
        {
            var tipoInscricao = ObterTipoInscricaoDeTerceiroSeNecessario(documento);

            // Any type other than Cnpj is sent as "F".
            return tipoInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "J" : "F";
        }

        private string ObterInscricaoRecebedor(DocumentoPagamento documento)
        {
            var inscricao = EhPagamentoParaTerceiros(documento.InscricaoTerceiro)
                ? documento.InscricaoTerceiro
                : documento.Cendente.CnpjCpf;

            var tipoInscricao = ObterTipoInscricaoDeTerceiroSeNecessario(documento);

            // The chosen type decides whether CNPJ or CPF cleaning is applied to the number.
            return tipoInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? inscricao.LimparCnpj().RemovaSimbolos()
                : inscricao.LimparCpf().RemovaSimbolos();
        }

        private EnumTipoDeInscricaoGenerico ObterTipoInscricaoDeTerceiroSeNecessario(DocumentoPagamento documento)
        {
            return EhPagamentoParaTerceiros(documento.InscricaoTerceiro)
                ? documento.TipoInscricaoTerceiro
                : documento.Cendente.TipoDeInscricao;
        }

        private bool EhPagamentoParaTerceiros(string inscricaoTerceiro)
        {
            return !string.IsNullOrEmpty(inscricaoTerceiro);
        }

        private string ObterInscricao(IEntidadeBancaria entidadeBancaria)
        {
            return entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? entidadeBancaria.CnpjCpf.LimparCnpj().RemovaSimbolos()
                : entidadeBancaria.CnpjCpf.LimparCpf().RemovaSimbolos();
        }

        private string ObterTipoInscricao(IEntidadeBancaria entidadeBancaria)
        {
            return entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? "J"
                : "F";
        }

        private void PreencherContaOuChaveFornecedor(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            if (!string.IsNullOrEmpty(documentoPagamento.QrCodePix))
                return;

            // A Pix key takes precedence, and bank account fields are sent only when ChavePix is
            // empty. Unlike the payer's, the receiver's agency and account are not padded.
            if (!string.IsNullOrEmpty(documentoPagamento.ContaCedente.ChavePix))
            {
                objCorpo.Add("chave", documentoPagamento.ContaCedente.ChavePix);
            }
            else
            {
                objCorpo.Add("ispb", ObterBancoIspb(documentoPagamento.ContaCedente));
                objCorpo.Add("tipo_identificacao_conta", ObterTipoDeConta(documentoPagamento.ContaCedente));
                objCorpo.Add("agencia_recebedor", ObterAgencia(documentoPagamento.ContaCedente));
                objCorpo.Add("conta_recebedor", ObterConta(documentoPagamento.ContaCedente));
            }
        }

        /// <summary>
        /// With a hyphen, as in "12345-6", the split gives two parts and the whole string goes
        /// through RemovaSimbolos. Without one, "12345" plus check digit "6" is joined to "123456".
        /// With no check digit, the number goes alone.
        /// </summary>
        private string ObterConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            var accountSplit = contaBancaria.NumeroDaConta.Split('-');
            if (accountSplit.Length > 1)
            {
                return contaBancaria.NumeroDaConta.RemovaSimbolos();
            }

            return !string.IsNullOrEmpty(contaBancaria.DigitoVerificadorDaConta)
                ? contaBancaria.NumeroDaConta + contaBancaria.DigitoVerificadorDaConta
                : contaBancaria.NumeroDaConta;
        }

        /// <summary>
        /// Same rule as ObterConta, applied to the agency number and its check digit.
        /// </summary>
        private string ObterAgencia(IIdentificacaoDaContaCorrente contaBancaria)
        {
            var agencySplit = contaBancaria.NumeroDaAgencia.Split('-');
            if (agencySplit.Length > 1)
            {
                return contaBancaria.NumeroDaAgencia.RemovaSimbolos();
            }

            return !string.IsNullOrEmpty(contaBancaria.DigitoVerificadorDaAgencia)
                ? contaBancaria.NumeroDaAgencia + contaBancaria.DigitoVerificadorDaAgencia
                : contaBancaria.NumeroDaAgencia;
        }

        /// <summary>
        /// ContaPagamento gives "CP", ContaPoupanca gives "PP", and every other type gives "CC".
        /// </summary>
        private string ObterTipoDeConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            string tipoConta;
            switch (contaBancaria.TipoConta)
            {
                case TipoContaBancariaEnum.ContaPagamento:
                    tipoConta = "CP";
                    break;
                case TipoContaBancariaEnum.ContaPoupanca:
                    tipoConta = "PP";
                    break;
                default:
                    tipoConta = "CC";
                    break;
            }

            return tipoConta;
        }

        private string ObterBancoIspb(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // Only the part before the first hyphen is used for the lookup, so "341-7" gives
            // "341". A null CodigoDoBanco reaches ObterPor as null.
            var codigo = contaBancaria.CodigoDoBanco?.Split('-')[0];
            var bancoEncontrado = BancoIspb.ObterPor(codigo);
            return bancoEncontrado
                .CodigoIspb;
        }

        private void PreencherValor(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            objCorpo.Add("valor_pagamento",
                documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
        }

        /// <summary>
        /// Clearing the token and its validity forces ObterEPreencherTokenSeNecessario to contact
        /// the token endpoint. On success, the new token stays stored for later requests.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PagamentoOnline.Token = string.Empty;
            PagamentoOnline.ValidadeToken = DateTime.MinValue;

            string erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken)
                ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{PagamentoOnline.Token}]"
                : erroToken;
        }

        /// <summary>
        /// Returns null when a usable token exists or a new one was stored, and otherwise the error
        /// text. A token counts as usable while it is non-empty and its validity is later than now.
        /// Fetching leaves the communicator pointed at WsUriToken, so callers reload registration
        /// data before the next request.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

            var retornoApiToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            Type typeRetorno = retornoApiToken.GetType();

            // Any result other than TokenItauSisPag is treated as an error, and its ToString
            // becomes the message.
            if (typeRetorno != typeof(TokenItauSisPag))
                return retornoApiToken.ToString();

            var tokenItauSisPag = (TokenItauSisPag)retornoApiToken;
            // Stored as token_type and access_token joined by a space. The validity is now plus
            // expires_in seconds, so 300 gives five minutes.
            PagamentoOnline.Token = tokenItauSisPag.token_type + " " + tokenItauSisPag.access_token;
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenItauSisPag.expires_in);

            return null;
        }

        /// <summary>
        /// Returns PagamentoOnline without reading the response, because the documents were already
        /// filled in place.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        protected internal override object Credenciamento()
        {
            // Always throws; this API offers no credentialing step.
            throw new Exception("API não possuir credecimento!");
        }
    }
}
