/*
 * Sends Pix transfers to the bank's web API and queries their status, writing each response back
 * onto the payment documents. ProcessarNoWebService picks the registration or the query path. Both
 * first make sure a token is present and unexpired, copy credentials onto the shared communicator,
 * then handle the TransferenciaPix documents one at a time. Each response is mapped by HTTP status
 * into a success or error object, and then into the document's status, protocol and error list. A
 * 401 answer triggers one token renewal and a single retry, guarded by the
 * repetindoAposRenovacaoToken flag.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02
{
    public class RemessaPagamentoOnlineBradescoV2 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        /// <summary>
        /// Set while a request is being repeated after a 401 forced a token renewal, so a second
        /// 401 during that retry is recorded as a rejection instead of renewing again; it is reset
        /// in a finally block so the next document can renew too.
        /// </summary>
        private bool repetindoAposRenovacaoToken;

        /// <summary>
        /// The communicator is shared by the token path and the request path, and each sets its URI
        /// and credentials, so its settings depend on which of them ran last.
        /// </summary>
        public RemessaPagamentoOnlineBradescoV2()
        {
            ComunicadorWebService = new MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApisBancoBradesco.PixV02.PagamentoOnlineBradescoComunicadorV2();
            PagamentoOnlineApi = new PagamentoOnlineBradescoV2();
        }

        /// <summary>
        /// Builds the bodies the registration path would send, for display only; each ObterCorpoPix
        /// call draws a fresh transaction id, so a shown idtransacao will not match one sent later.
        /// Any process other than registration throws.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            if (this.ProcessoWebService != EnumTipoProcessoWebService.RegistroPixPagamento) { throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(this.ProcessoWebService, this.PagamentoOnline.CodigoApi); }

            return VisualizacaoDeJson.CorpoUnicoOuLista(ObterDocumentosParaTransacao().Select(ObterCorpoPix));
        }

        /// <summary>
        /// Returns the whole document list, not only the Pix ones, after their fields were filled
        /// in place; if token validation fails, every document carries the token error and no
        /// request is made.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            List<DocumentoPagamento> documentos = this.PagamentoOnline.DocumentosPagamento;

            switch (this.ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    if (ValidarToken(documentos))
                    {
                        // Token validation may have left the communicator pointed at the token
                        // URI, so the registration URI and current token are copied back before
                        // any request.
                        PreencherDadosParaComunicacao();
                        RegistrarRequisicao(ObterDocumentosParaTransacao());
                    }

                    return documentos;

                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    if (ValidarToken(documentos))
                    {
                        PreencherDadosParaComunicacao();
                        ConsultarRequisicao(ObterDocumentosParaTransacao());
                    }

                    return documentos;

                default:
                    throw new Exception("Processo [" + this.ProcessoWebService.GetDescription() + "] não implementado para o banco [" + PagamentoOnlineApi.BancoCodigo + "]!");
            }
        }

        /// <summary>
        /// Only TransferenciaPix documents are sent or queried; the others stay in the list and are
        /// only touched when a token error is spread to all documents.
        /// </summary>
        private List<DocumentoPagamento> ObterDocumentosParaTransacao()
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.TransferenciaPix };
            return this.PagamentoOnline.DocumentosPagamento.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// The check is decided by the first document's payment type alone, and its error, if any,
        /// is appended to every document of the payment, including non-Pix ones.
        /// </summary>
        private bool ValidarToken(List<DocumentoPagamento> documentos)
        {
            string erroToken = ObterErroToken(documentos.FirstOrDefault());
            bool ehValido = string.IsNullOrEmpty(erroToken);

            if (!ehValido) this.PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));

            return ehValido;
        }

        /// <summary>
        /// Returns null when the token is usable or was renewed; any other payment type yields a
        /// not-implemented message instead of an exception.
        /// </summary>
        private string ObterErroToken(DocumentoPagamento docsPagamento)
        {
            switch (docsPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.TransferenciaPix:
                    return ObterEPreencherTokenSeNecessario();

                default:
                    string erroAtribuido = "Processo [" + this.ProcessoWebService.GetDescription() + "] não implementado para o Tipo De Pagamento " + docsPagamento.TipoPagamento.GetDescription() + "]!";
                    return erroAtribuido;
            }
        }

        /// <summary>
        /// Each document is sent on its own request; an error response is stored on that document
        /// and the loop goes on with the next one.
        /// </summary>
        private void RegistrarRequisicao(List<DocumentoPagamento> documentos)
        {
            if (!documentos.Any()) { return; }

            foreach (var documento in documentos)
            {
                object corpo = ObterCorpoPix(documento);
                EnviarPagamento(corpo, documento);
            }
        }

        private void ConsultarRequisicao(List<DocumentoPagamento> documentos)
        {
            if (!documentos.Any()) { return; }

            foreach (var documento in documentos)
            {
                ConsultarPagamento(documento);
            }
        }

        private void ConsultarPagamento(DocumentoPagamento documentoPagamento)
        {
            // The stored protocol is the idTransacao/e2e pair written by PreencherDadosSucessoPix,
            // so the URI becomes consulta/transferencia/{idTransacao}/{e2e}.
            string uriConsulta = "consulta/transferencia/" + documentoPagamento.ProtocoloPagamentoOnline;
            var request = (RestSharp.IRestResponse)((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(RestSharp.Method.GET, null, uriConsulta);
            // The raw body is kept even for error answers; with no response an empty string is
            // stored.
            documentoPagamento.JsonRetornoApi = request?.Content ?? string.Empty;

            object retorno = ConverteRetornoEmResposta(request);
            // Passing true makes a token retry repeat the query instead of sending the payment
            // again.
            PreencherDadosDaResposta(documentoPagamento, retorno, true);
        }

        private void EnviarPagamento(object objCorpo, DocumentoPagamento documentoPagamento)
        {
            var request = (RestSharp.IRestResponse)((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(RestSharp.Method.POST, objCorpo, "solicitar-transferencia");
            documentoPagamento.JsonRetornoApi = request?.Content ?? string.Empty;
            // The request body is stored as text beside the raw response, so both sides of the
            // exchange can be inspected on the document.
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();

            object retorno = ConverteRetornoEmResposta(request);
            PreencherDadosDaResposta(documentoPagamento, retorno);
        }

        /// <summary>
        /// Maps the HTTP status to one of two shapes: 200 and 201 deserialize as a success body;
        /// 400, 401, 403, 404 and 422 as an error body; any other code gets a new error body whose
        /// single message is the raw content passed through RemoveCharacter.
        /// </summary>
        private object ConverteRetornoEmResposta(RestSharp.IRestResponse resposta)
        {
            int httpStatusCode = resposta.StatusCode.To<int>();

            switch (httpStatusCode)
            {
                case 200:
                case 201:
                    IDeserializer deserial = new JsonDeserializer();
                    return deserial.Deserialize<Retorno.RetornoSucessoPixBradescoV2>(resposta);

                case 400:
                case 401:
                case 403:
                case 404:
                case 422:
                    // An empty body gives a fresh error object instead of deserializing nothing.
                    var erro = string.IsNullOrEmpty(resposta.Content) ? new Retorno.RetornoErroBradesco() : new JsonDeserializer().Deserialize<Retorno.RetornoErroBradesco>(resposta);

                    // Only 401 marks the error as token-related, which is what
                    // PreencherDadosDaResposta uses to decide on renewal and retry.
                    erro.ErroToken = httpStatusCode == 401;

                    if (erro.mensagens.Count > 0)
                        return erro;

                    // When the body brought no mensagens, one message is built from the transport
                    // error text if the body is empty, otherwise from the body passed through
                    // RemoveCharacter.
                    string mensagemErro = string.IsNullOrEmpty(resposta.Content) ? resposta?.ErrorMessage ?? string.Empty : resposta.Content.RemoveCharacter("{}\"", " ");

                    erro.mensagens.Add(new Retorno.Mensagen() { mensagem = mensagemErro });
                    return erro;

                default:
                    var rejeicao = new Retorno.RetornoErroBradesco();
                    rejeicao.mensagens.Add(new Retorno.Mensagen() { mensagem = resposta?.Content?.RemoveCharacter("{}\"", " ") ?? string.Empty });
                    return rejeicao;
            }
        }

        /// <summary>
        /// A success fills the document's payment data; an error either triggers a single token
        /// renewal and retry or is recorded as a rejection.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoPagamento documentoPagamento, object resposta, bool ehConsulta = false)
        {
            switch (resposta)
            {
                case Retorno.RetornoSucessoPixBradescoV2 sucesso:
                    PreencherDadosSucessoPix(documentoPagamento, sucesso);
                    break;

                case Retorno.RetornoErroBradesco rejeicao:

                    // Renewal happens only for a 401 and only outside a retry, so each document is
                    // retried at most once per call.
                    if (rejeicao.ErroToken && !repetindoAposRenovacaoToken)
                    {
                        rejeicao.ErroToken = false;
                        // The stored validity is cleared so a token rejected early is renewed.
                        this.PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        // With the validity cleared, this requests a new token and stores it on
                        // PagamentoOnline.
                        string erroToken = ObterErroToken(documentoPagamento);

                        // The token request switched the communicator to the token URI, so the
                        // registration settings and the new token are copied back before retrying.
                        if (string.IsNullOrEmpty(erroToken)) PreencherDadosParaComunicacao();

                        repetindoAposRenovacaoToken = true;
                        try
                        {
                            if (!string.IsNullOrEmpty(erroToken))
                            {
                                // When renewal fails, the document gets an error naming the
                                // company and keeps the status it had; no rejection status is set.
                                documentoPagamento.ErrosPagamento.Add("Erro: [" + erroToken + "] ao realizar requisição do workspace da empresa [" + documentoPagamento.Cendente.Nome + "]");
                            }
                            else if (ehConsulta)
                            {
                                // The retry runs the query path again and, with the flag set, a
                                // second 401 reaches the rejection branch below.
                                ConsultarRequisicao(new List<DocumentoPagamento>() { documentoPagamento });
                            }
                            else
                            {
                                // The body is rebuilt for the retry, so it carries a new
                                // idtransacao.
                                RegistrarRequisicao(new List<DocumentoPagamento>() { documentoPagamento });
                            }
                        }
                        finally
                        {
                            repetindoAposRenovacaoToken = false;
                        }
                    }
                    else
                    {
                        PreencherDadosErro(documentoPagamento, rejeicao);
                    }

                    break;
            }
        }

        /// <summary>
        /// The protocol is stored as idTransacao/e2e, the form ConsultarPagamento later appends to
        /// its URI; the date text is converted with To&lt;DateTime&gt;.
        /// </summary>
        private void PreencherDadosSucessoPix(DocumentoPagamento documentoPagamento, Retorno.RetornoSucessoPixBradescoV2 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.status);
            documentoPagamento.MensagemPagamento = sucesso.descricao;
            documentoPagamento.ProtocoloPagamentoOnline = sucesso.idTransacao + "/" + sucesso.e2e;
            documentoPagamento.AutenticacaoPagamento = sucesso.e2e;
            documentoPagamento.ValorPago = sucesso.valor;
            documentoPagamento.DataPagamento = sucesso.dataCriacao.To<DateTime>();
        }

        private void PreencherDadosErro(DocumentoPagamento documentoPagamento, Retorno.RetornoErroBradesco retornoRejeicao)
        {
            // Every error response marks the document rejected, including an error from a status
            // query.
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;

            // Only the first entry of errors is recorded, formatted as code, title - detail.
            if (retornoRejeicao.errors.Any())
            {
                var errosJuntos = retornoRejeicao.errors.FirstOrDefault();
                documentoPagamento.ErrosPagamento.Add(errosJuntos.code + ", " + errosJuntos.title + " - " + errosJuntos.detail);
            }
            else
            {
                // The text falls back from the first mensagens message to moreInformation and then
                // to title - detail; the code from the first mensagens code to httpCode and then
                // status. For the body built for an unlisted HTTP code, codigo, httpCode and
                // status are all null, so the entry reads " - " followed by the message.
                string mensagemErro = retornoRejeicao.mensagens?.FirstOrDefault()?.mensagem ?? retornoRejeicao.moreInformation ?? retornoRejeicao.title + " - " + retornoRejeicao.detail;
                string codigoDeErro = retornoRejeicao.mensagens?.FirstOrDefault()?.codigo ?? retornoRejeicao.httpCode ?? retornoRejeicao.status;

                documentoPagamento.ErrosPagamento.Add(codigoDeErro + " - " + mensagemErro);
            }
        }

        private SituacaoDaOcorrenciaEnum ObterStatusRetorno(string statusPagamento)
        {
            // The comparison is made on the uppercased status; any value not in the table is
            // treated as scheduled, like an in-progress one.
            switch (statusPagamento.ToUpper())
            {
                case TabelaStatusPagamentoBradescoV2.EmProcessamento:
                    return SituacaoDaOcorrenciaEnum.Agendado;

                case TabelaStatusPagamentoBradescoV2.Concluido:
                    return SituacaoDaOcorrenciaEnum.Liquidado;

                case TabelaStatusPagamentoBradescoV2.Rejeitado:
                    return SituacaoDaOcorrenciaEnum.Rejeitado;

                default:
                    return SituacaoDaOcorrenciaEnum.Agendado;
            }
        }

        /// <summary>
        /// Points the shared communicator at the registration URI with the current token; it has to
        /// run after the token check, which leaves the token URI in place.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = this.PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = this.PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = this.PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.Certificado = (X509Certificate2)this.PagamentoOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = this.PagamentoOnline.TipoDeAmbiente;
        }

        /// <summary>
        /// Normalizes a key to the form sent in the body; the phone branch builds a +55 number from
        /// area code and nine digits.
        /// </summary>
        private object ObterChavePix(string ValorChavePix, TipoChavePixEnum tipoChavePix)
        {
            switch (tipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    string retorno = string.Empty;
                    string foneLimpo = ValorChavePix?.RemovaSimbolos().Replace("+", "");
                    // A 13-digit value already holds the country code and is used as is with a
                    // leading plus.
                    if (foneLimpo?.Length == 13)
                    {
                        retorno = "+" + foneLimpo;
                        return retorno;
                    }

                    // Otherwise the digits are left-padded to 11 and split, e.g. 11912345678 gives
                    // +5511912345678, and 1187654321 pads to 01187654321 and gives +5501187654321;
                    // a null value gives +5500000000000.
                    string ddd = (foneLimpo ?? "0").PadLeft(11, '0').Substring(0, 2);
                    string fone = (foneLimpo ?? "0").PadLeft(11, '0').Substring(2, 9);
                    retorno = "+55" + ddd + fone;

                    return retorno;

                case TipoChavePixEnum.ChaveEmail:
                    return ValorChavePix?.Trim();

                case TipoChavePixEnum.ChaveCpfCnpj:
                    return ValorChavePix?.RemovaSimbolos()?.Trim();

                case TipoChavePixEnum.ChaveAleatoria:
                    return ValorChavePix?.Trim();

                default:
                    return TipoChavePixEnum.ChaveAleatoria;
            }
        }

        /// <summary>
        /// Maps the key type to the API's key-type string; an unknown type yields an empty string.
        /// </summary>
        private string ObterTipoChave(TipoChavePixEnum tipoChavePix)
        {
            switch (tipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    return TiposDeChavePix.Telefone;

                case TipoChavePixEnum.ChaveEmail:
                    return TiposDeChavePix.Email;

                case TipoChavePixEnum.ChaveCpfCnpj:
                    return TiposDeChavePix.CpfCnpj;

                case TipoChavePixEnum.ChaveAleatoria:
                    return TiposDeChavePix.ChaveAleatoria;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Pix transfer body: payer and receiver objects, a new transaction id on every call, the
        /// amount as en-US text with two decimals, and a fixed description.
        /// </summary>
        private JsonObject ObterCorpoPix(DocumentoPagamento documentoPagamento)
        {
            var corpo = new JsonObject()
            {
               { "pagador", ObterPagador(documentoPagamento) },
               { "recebedor", ObterRecebedor(documentoPagamento) },
               { "idtransacao", ObterIdTransacao() },
                { "valor", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2) },
                { "descricao", "Transferencia Pix" }
            };

            return corpo;
        }

        private string ObterIdTransacao()
        {
            // A new GUID passed through RemovaSimbolos and RemovaEspacos, so each body built
            // carries its own idtransacao.
            return Guid.NewGuid().ToString().RemovaSimbolos().RemovaEspacos();
        }

        /// <summary>
        /// Without a Pix key on the debit account, the payer is identified by branch and account;
        /// otherwise by key type and normalized key.
        /// </summary>
        private JsonObject ObterPagador(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente contaDebito = documentoPagamento.ContaSacado;

            if (string.IsNullOrEmpty(contaDebito.ChavePix))
            {
                return new JsonObject()
                {
                    { "tipoChave", TiposDeChavePix.AgenciaConta },
                    { "agencia", contaDebito.NumeroDaAgencia},
                    { "conta", contaDebito.NumeroDaConta }
                };
            }

            return new JsonObject()
                {
                    { "tipoChave", ObterTipoChave(contaDebito.TipoChavePix) },
                    { "chavePix", ObterChavePix(contaDebito.ChavePix, contaDebito.TipoChavePix) }
                };
        }

        private JsonObject ObterRecebedor(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente contaCredito = documentoPagamento.ContaCedente;
            IEntidadeBancaria cedente = documentoPagamento.Cendente;

            // Paying by account needs the full bank data, including the ISPB looked up from the
            // bank code; paying by key needs only the document number, key and name.
            if (string.IsNullOrEmpty(contaCredito.ChavePix))
            {
                string ispbBanco = ObterBancoIspb(contaCredito);
                return new JsonObject()
                {
                    { "cpfCnpj", cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos() },
                    { "tipoChave", TiposDeChavePix.AgenciaConta },
                    { "agencia", contaCredito.NumeroDaAgencia },
                    { "banco", contaCredito.CodigoDoBanco },
                    { "ispb", ispbBanco },
                    { "conta", contaCredito.NumeroDaConta },
                    { "digitoConta", contaCredito.DigitoVerificadorDaConta },
                    { "tipoConta", ConverterTipoConta(contaCredito.TipoConta) },
                    { "nomeFavorecido", cedente.Nome }
                };
            }

            return new JsonObject()
            {
                { "cpfCnpj", cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos() },
                { "tipoChave", ObterTipoChave(contaCredito.TipoChavePix) },
                { "chavePix", ObterChavePix(contaCredito.ChavePix, contaCredito.TipoChavePix) },
                { "nomeFavorecido", cedente.Nome }
            };
        }

        private string ObterBancoIspb(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // Only the part before the first hyphen is looked up, e.g. "237-2" uses "237"; when
            // the lookup returns null, ispb is sent as null.
            BancoIspb codigoIspbObj = BancoIspb.ObterPor(contaBancaria.CodigoDoBanco?.Split('-')[0]);

            return codigoIspbObj?.CodigoIspb;
        }

        /// <summary>
        /// Account types without a mapping are sent as a checking account.
        /// </summary>
        private string ConverterTipoConta(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return TiposDeContaPagamentoBradescoV2.ContaCorrente;

                case TipoContaBancariaEnum.ContaPagamento:
                    return TiposDeContaPagamentoBradescoV2.ContaPagamento;

                case TipoContaBancariaEnum.ContaPoupanca:
                    return TiposDeContaPagamentoBradescoV2.ContaPoupanca;

                default:
                    return TiposDeContaPagamentoBradescoV2.ContaCorrente;
            }
        }

        /// <summary>
        /// No request is made while the stored token is still valid; the success message then shows
        /// that stored token.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            string erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + this.PagamentoOnline.Token + "]" : erroToken;
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(this.PagamentoOnline.Token) && this.PagamentoOnline.ValidadeToken > DateTime.Now) // Valida se o token está dentro do prazo ou em branco
            { //Se o token atual ainda está válido ele segue em frente
                return null;
            }

            //Prepara as credenciais da empresa para o web Service
            ComunicadorWebService.WsBaseUri = this.PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = this.PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)this.PagamentoOnline.Certificado;
            ComunicadorWebService.Escopo = string.Empty;

            //Envia a requisição do token para o servidor do banco
            object resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);

            //Valida se retornou um erro
            var tipoDeResposta = resposta.GetType();
            // Responses are told apart by exact runtime type: the bank's token error becomes "code
            // - message", any other unexpected object its ToString, and only a TokenBradesco is
            // stored.
            if (tipoDeResposta == typeof(Retorno.RetornoErroTokenBradesco))
            {
                Retorno.RetornoErroTokenBradesco erroToken = (Retorno.RetornoErroTokenBradesco)resposta;
                string erroAoObterToken = erroToken.code + " - " + erroToken.message?.Trim();

                return erroAoObterToken;
            }
            else if (tipoDeResposta != typeof(Retorno.TokenBradesco))
            {
                return resposta.ToString();
            }

            Retorno.TokenBradesco token = (Retorno.TokenBradesco)resposta;
            // Stored as the token type and access token joined by a space, e.g. "Bearer abc".
            this.PagamentoOnline.Token = token.token_type + " " + token.access_token;
            // Validity is local time plus expires_in seconds, e.g. 3600 gives one hour from now,
            // matching the DateTime.Now check above.
            this.PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);

            return null;
        }

        /// <summary>
        /// The documents were already updated in place, so the payment is returned as it is.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.PagamentoOnline;
        }

        protected internal override object Credenciamento()
        {
            // This API has no credentialing step, so the call always throws.
            throw new Exception("API não possui credecimento!");
        }
    }
}
