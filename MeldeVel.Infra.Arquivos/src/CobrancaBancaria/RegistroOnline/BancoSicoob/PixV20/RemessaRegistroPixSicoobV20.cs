/*
 * Registers and queries Pix due-date charges over a REST API, one request per charge document.
 * ProcessarNoWebService first makes sure a bearer token is cached on the shared
 * RegistroOnlineCobranca, and fetching one moves the communicator to the token URI. Then, for each
 * document, PreencherDadosParaComunicacao points the communicator back at the registration URI
 * before a PUT or GET to /cobv/{txid}. ConverteRetornoEmResposta turns each reply into a success
 * or error object, which is written back onto the document as status, QR code, link, settlement
 * data or error texts. A 401 reply clears the token expiry so that the next token call renews it,
 * and the request is repeated.
 */
using System.Globalization;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20
{
    public class RemessaRegistroPixSicoobV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {

        /// <summary>
        /// Both collaborators are fixed here; the rest of the class talks only to
        /// ComunicadorWebService, whose address, keys, certificate and token are set again before
        /// each call.
        /// </summary>
        public RemessaRegistroPixSicoobV20()
        {
            ComunicadorWebService = new RegistroOnlinePixSicoobComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixSicoobApiV20();
        }

        /// <summary>
        /// Gives the JSON body a registration would send for one document, without sending it; only
        /// RegistroPixCobranca has a body, so any other process throws the shared no-preview error
        /// with the API code.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return ObterJsonCorpoApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// The token is obtained once, before the switch, and reused for every document in the
        /// batch; a failed token attempt is copied as an error onto every document and no request
        /// is sent.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            string erroToken = ObterEPreencherTokenSeNecessario();
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:

                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    else
                    {
                        var listaDoc = RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (var documentoCobranca in listaDoc)
                        {
                            var objCorpoReq = ObterJsonCorpoApi(documentoCobranca);
                            
                            // Must run after the token step: fetching a token leaves WsBaseUri on
                            // the token address, and this restores the registration address, the
                            // current token and this document's TxIdPix as Identificador.
                            PreencherDadosParaComunicacao(documentoCobranca);

                            // Sends the PUT and updates this document in place; the list returned
                            // below is the same list object, so callers see every result through
                            // it.
                            RegistrarPix(objCorpoReq, documentoCobranca);
                        }

                        return listaDoc;
                    }

                case EnumTipoProcessoWebService.ConsultarPixCobranca:

                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    else
                    {
                        var listaDoc = RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (var documentoCobranca in listaDoc)
                        {
                            var objCorpoReq = ObterJsonCorpoApi(documentoCobranca);

                            PreencherDadosParaComunicacao(documentoCobranca);

                            // A query sends no body; its reply is read with consultaQrCode left
                            // false, so it updates status and settlement data rather than only the
                            // QR code and link.
                            ConsultarPix(documentoCobranca);
                        }

                        return listaDoc;
                    }
                default:
                    // Any other process is rejected, with its enum description in the message.
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        private void ConsultarPix(DocumentoCobranca documentoCobranca)
        {
            // Reads the charge by its txid with a GET that carries no body.
            var relativo = $"/cobv/{documentoCobranca.TxIdPix}";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, relativo);
            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }


        /// <summary>
        /// With consultaQrCode true, only the brcode and location of a success are copied;
        /// otherwise the Pix status is mapped and, for a settled charge, OcorrenciaCobranca is
        /// filled for reconciliation. Query failures leave the status as NaoAlterar rather than
        /// rejecting the document.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno, bool consultaQrCode = false)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            var retornoSucesso = resposta as RetornoSucessoSicoobPixV20;

            if (retornoSucesso != null)
            {
                if (consultaQrCode)
                {
                    if (!string.IsNullOrEmpty(retornoSucesso.brcode))
                        documentoCobranca.QrCodePix = retornoSucesso.brcode;

                    if (!string.IsNullOrEmpty(retornoSucesso.location))
                        documentoCobranca.LinkUrlPix = retornoSucesso.location;
                }
                else
                {
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(retornoSucesso);

                    // A cancelled-type status keeps Cancelado and records its text, e.g.
                    // "DEVOLVIDO" gives the error "PIX: DEVOLVIDO".
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add($"PIX: {retornoSucesso.status}");
                    }
                    // Only CONCLUIDA maps to Baixado; the settlement record is then marked as
                    // paid, with occurrence code "00".
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // PREENCHE DADOS DE CONCILIAÇÃO

                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // Credit and occurrence dates both come from the charge's
                        // dataDeVencimento, parsed and rewritten as yyyy-MM-dd; a missing
                        // calendario makes the whole chain null.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = retornoSucesso.calendario?.dataDeVencimento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("yyyy-MM-dd");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = retornoSucesso.calendario?.dataDeVencimento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("yyyy-MM-dd");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        // Paid and credited amounts both take the original charge value, or 0 when
                        // valor or original is absent.
                        documentoCobranca.OcorrenciaCobranca.ValorPago = retornoSucesso.valor?.original ?? 0;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = retornoSucesso.valor?.original ?? 0;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;

                        // The history text ends with the txid so the entry can be traced back to
                        // its charge.
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"{"Liquidação realizada pelo retorno do PIX"} {documentoCobranca.TxIdPix}";
                    }

                }

            }
            else
            {
                var retornoErro = resposta as RetornoErroSicoobPixV20;
                // Returns without changes when the parsed reply is neither a success nor an error
                // object.
                if (retornoErro == null) return;

                // A 401 expires the cached token, so a new one is asked before one more query; if
                // getting the token fails, the status is left unchanged and the token error is recorded.
                if (retornoErro.ErroToken)
                {
                    RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (string.IsNullOrEmpty(erroToken))
                    {
                        PreencherDadosParaComunicacao(documentoCobranca);
                        ConsultarPix(documentoCobranca);
                    }
                    else
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.ErrosRegistro.Add(erroToken);
                    }
                }
                else if (retornoErro != null)
                {
                    // Other errors keep the status unchanged and record "status - detail", e.g. a
                    // 403 gives "403 - " followed by the transport error message.
                    var Detail = $"{retornoErro.status} - {retornoErro.detail}";
                    documentoCobranca.ErrosRegistro.Add(Detail);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                }
                else
                {
                    var Detail = $"{retornoErro.status} - {retornoErro.detail}";
                    documentoCobranca.ErrosRegistro.Add(Detail);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                }
            }
        }


        /// <summary>
        /// A null or unlisted status falls to default and yields NaoAlterar, so a status text not
        /// named here never changes the document.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix(RetornoSucessoSicoobPixV20 sucesso)
        {

            switch (sucesso.status)
            
            {
                case "ATIVA":
                    return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA":
                    return StatusDeBoletoEnum.Baixado;
                case "EM_PROCESSAMENTO":

                    return StatusDeBoletoEnum.Confirmado;

                case "REMOVIDA_PELO_USUARIO_RECEBEDOR":
                case "REMOVIDA_PELO_PSP":
                case "DEVOLVIDO":
                case "NAO_REALIZADO":
                        return StatusDeBoletoEnum.Cancelado;

                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }

            
        }

        /// <summary>
        /// Classifies the raw response by HTTP code: 200 and 201 become a success object, and every
        /// other code becomes an error object built by cne, with status set to the numeric code.
        /// For 400, 401 and 403, detail is replaced by the transport's ErrorMessage and ErroToken
        /// is true only for 401, e.g. a 401 gives status "401" and ErroToken true.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    var jsonSucesso = new JsonDeserializer();
                    return jsonSucesso.Deserialize<RetornoSucessoSicoobPixV20>(restResponse);
                case 400:
                case 401:
                case 403:
                    var retEnvioErro = cne(restResponse);
                    retEnvioErro.ErroToken = restResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized;
                    retEnvioErro.detail = restResponse.ErrorMessage;
                    retEnvioErro.status = ((int)restResponse.StatusCode).ToString();
                    return retEnvioErro;
                default:
                    var retornoErro = cne(restResponse);
                    retornoErro.status = ((int)restResponse.StatusCode).ToString();
                    return retornoErro;
            }
        }



        /// <summary>
        /// Copies the connection settings, then asks for a token; if the cached token is still
        /// valid, no request is made and that cached token is reported.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;

            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{RegistroOnlineCobranca.Token}]" : erroToken;
        }



        /// <summary>
        /// Sends the body by PUT to /cobv/{txid}; the raw reply text is stored in JsonRetornoApi
        /// before parsing, so it is kept for success and error alike.
        /// </summary>
        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var relativo = $"/cobv/{documentoCobranca.TxIdPix}";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.PUT, objCorpo, relativo);
            var responseContent = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = responseContent;

            var resposta = ConverteRetornoEmResposta(retorno);

            if (resposta is RetornoSucessoSicoobPixV20)
            {

                PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
                return;
                
            }
            
            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }



        /// <summary>
        /// Applies a registration outcome: a success maps the status and copies brcode and location
        /// when present, while errors set Rejeitado, unlike the query path, which leaves the status
        /// unchanged.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoSicoobPixV20 retornoSucesso:
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(retornoSucesso);
                    if (!string.IsNullOrEmpty(retornoSucesso.brcode))
                        documentoCobranca.QrCodePix = retornoSucesso.brcode;

                    if (!string.IsNullOrEmpty(retornoSucesso.location))
                        documentoCobranca.LinkUrlPix = retornoSucesso.location;
                    break;

                case RetornoErroSicoobPixV20 retornoErro:
                    if (retornoErro.ErroToken)
                    {
                        // Setting the expiry to MinValue makes the token call below fail its
                        // validity check and request a fresh token instead of returning the cached
                        // one.
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // Re-applies the communicator settings, because the token call moved
                            // WsBaseUri and the new token has to be copied across.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // After a new token the same body is sent again.
                            RegistrarPix(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // Failing to renew the token rejects this document and records the
                            // token endpoint's "error - error_description" text.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (retornoErro != null)
                    {
                        // Records "status - detail", e.g. a 400 gives "400 - " plus the transport
                        // error message, since detail was overwritten during classification.
                        var Detail = $"{retornoErro.status} - {retornoErro.detail}";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(Detail);
                    }
                    else
                    {
                        var Detail = $"{retornoErro.status} - {retornoErro.detail}";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(Detail);
                    }
                    break;
            }
        }

        /// <summary>
        /// Points the communicator at the registration URI with the current token, the three keys,
        /// the certificate and the document's txid; the certificate cast throws if the stored
        /// object is not an X509Certificate2.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;

            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.Identificador = documentoCobranca.TxIdPix;
        }

        /// <summary>
        /// Returns null when a token is ready and an error text otherwise. A non-empty token whose
        /// expiry is still ahead is reused; otherwise the communicator is aimed at the token URI
        /// and the new token is stored with an expiry of now plus expires_in, e.g. 300 gives five
        /// minutes.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) &&
                RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;

            var retornoTokenOuErro = ComunicadorWebService.ObterToken(null);

            var tokenOuErro = retornoTokenOuErro.GetType();

            // Any reply that is not a token is treated as an error object, and its error and
            // error_description fields form the returned "error - error_description" text.
            if (tokenOuErro != typeof(TokenSicoobPixV20))
            {
                var erroApi = (RetornoErroSicoobPixV20)retornoTokenOuErro;
                return $"{erroApi.error} - {erroApi.error_description}";
            }

            var token = (TokenSicoobPixV20)retornoTokenOuErro;
            RegistroOnlineCobranca.Token = token.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        /// <summary>
        /// Builds the registration body in a fixed order: calendario, devedor, valor, then chave;
        /// solicitacaoPagador is added only when Demonstrativo has text.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();
            PreencherCalendario(objCorpo, documentoCobranca);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherValor(objCorpo, documentoCobranca);
            objCorpo.Add("chave", documentoCobranca.ChavePix);

            // Line feeds become spaces and carriage returns are dropped, so a CRLF pair counts as
            // one space; the text is then uppercased and capped with MaxLength(140).
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                //removendo tag html do texto
                objCorpo.Add("solicitacaoPagador", documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n", " ").Replace("\r", "").RemovaSimbolos()
                    .RemovaQuebraDeLinha()
                    .ToUpper().MaxLength(140));
            }

            return objCorpo;
        }

        /// <summary>
        /// The valor object holds original with two decimals, e.g. 150 becomes "150.00", then
        /// multa, juros and desconto, each present only when the document has a matching message.
        /// </summary>
        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var valorDeLiqudiacao = FormatarValor(documentoCobranca.ValorDocumento);
            var objValor = new JsonObject() { { "original", valorDeLiqudiacao } };

            PreencherInstrucaoMulta(objValor, documentoCobranca);
            PreencherInstrucaoJuros(objValor, documentoCobranca);

            PreencherDescontos(objValor, documentoCobranca);

            objCorpo.Add("valor", objValor);
        }

        /// <summary>
        /// Formats with the invariant culture, so 1234.5 gives "1234.50" under any server culture.
        /// </summary>
        private static string FormatarValor(decimal valorPerc, int decimais = 2)
        {
            return valorPerc.ToString($"F{decimais}", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses only the first Juros message. A code equal to ValorPorDia sends modalidade 1 with
        /// the fixed Valor; any other code sends modalidade 3 with Percentual, e.g. 2.5 gives
        /// valorPerc "2.50".
        /// </summary>
        private void PreencherInstrucaoJuros(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var instrucaoMora = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            if (instrucaoMora == null) return;

            var objJuros = new JsonObject();

            var modalidade = instrucaoMora.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? 1 : 3;
            var valorPerc = instrucaoMora.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(instrucaoMora.Valor) : FormatarValor(instrucaoMora.Percentual);

            objJuros.Add("valorPerc", valorPerc);
            objJuros.Add("modalidade", modalidade);

            objValor.Add("juros", objJuros);
        }

        /// <summary>
        /// Uses only the first Multa message and sends its CodigoInstrucao itself as modalidade;
        /// the amount is Valor when the code equals ValorFixo and Percentual otherwise, and with no
        /// Multa message no multa key is added.
        /// </summary>
        private void PreencherInstrucaoMulta(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var instrucaoMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            var objMulta = new JsonObject();
            if (instrucaoMulta == null) return;

            var valor = instrucaoMulta.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>() ? FormatarValor(instrucaoMulta.Valor) : FormatarValor(instrucaoMulta.Percentual);

            objMulta.Add("valorPerc", valor);
            objMulta.Add("modalidade", instrucaoMulta.CodigoInstrucao.To<int>());

            objValor.Add("multa", objMulta);
        }

        /// <summary>
        /// Considers discount messages meant for the remittance whose Codigo is above 1. If the
        /// first one's code is DescontoValorPorDiaCorrido, only that message is sent, as a per-day
        /// value; otherwise all of them go as fixed-date entries under modalidade 1, e.g. two
        /// messages worth 10 and 5 give entries "10.00" and "5.00".
        /// </summary>
        private void PreencherDescontos(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var destinoRemessa = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var listaMensagemDesconto = documentoCobranca.Mensagens.Where(x => destinoRemessa.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1).ToList();
            if (!listaMensagemDesconto.Any()) return;

            var msgDesconto = listaMensagemDesconto.FirstOrDefault();

            int? codInstrucaoDescontoPeloPrimeiroDesconto = msgDesconto?.CodigoInstrucao.To<int>();

            if (codInstrucaoDescontoPeloPrimeiroDesconto == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                var valorPerc = FormatarValor(msgDesconto.Valor);
                var objdesconto = new JsonObject()
                {
                    {"valorPerc", valorPerc },
                    {"modalidade",  TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>()}
                };

                objValor.Add("desconto", objdesconto);
            }
            else
            {
                var objdesconto = new JsonObject()
                {
                    {"modalidade", 1 }
                };

                var listaDescontos = new JsonArray();
                foreach (var item in listaMensagemDesconto)
                {
                    var valorPerc = FormatarValor(item.Valor);
                    var itemDesconto = new JsonObject()
                    {
                        {"data", item.Data.ToString("yyyy-MM-dd") },
                        {"valorPerc",  valorPerc }
                    };

                    listaDescontos.Add(itemDesconto);
                }

                objdesconto.Add("descontoDataFixa", listaDescontos);
                objValor.Add("desconto", objdesconto);
            }

            
        }

        private static void PreencherAbatimento(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            if (documentoCobranca.ValorAbatimento <= 0) return;

            var valorPerc = FormatarValor(documentoCobranca.ValorAbatimento);

            var objAbatimento = new JsonObject()
            {
                { "valorPerc", valorPerc },
                { "modalidade", 1}
            };

            objValor.Add("abatimento", objAbatimento);
        }

        /// <summary>
        /// The due date is sent as yyyy-MM-dd, and DiaLimitePagamento is sent unchanged as
        /// validadeAposVencimento.
        /// </summary>
        private void PreencherCalendario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var dataVencimento = documentoCobranca.DataVencimento.ToString("yyyy-MM-dd");
            var ObjCalendario = new JsonObject()
            {
                { "dataDeVencimento", dataVencimento },
                { "validadeAposVencimento", documentoCobranca.DiaLimitePagamento }
            };

            objCorpo.Add("calendario", ObjCalendario);
        }

        /// <summary>
        /// The document key is "cpf" only for Cpf inscriptions and "cnpj" for any other type. A
        /// null name stays null; otherwise it is uppercased, stripped of symbols and passed through
        /// MaxLength(200).
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var cpfCnpj = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";

            var objDevedor = new JsonObject()
            {
                {"logradouro", ObterEnderecoSacado(documentoCobranca).ToUpper()},
                {"cidade",  documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().ToUpper()},
                {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos()},
                {"uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().ToUpper()},
                {cpfCnpj, ObterInscricaoPagador(documentoCobranca)},
                {"nome", documentoCobranca.Sacado.Nome?.ToUpper().RemovaSimbolos().MaxLength(200)},
            };

            objCorpo.Add("devedor", objDevedor);
        }

        /// <summary>
        /// Joins the fields as "type street, number - complement", e.g. "RUA", "Sol", "10", "Casa"
        /// give "RUA Sol, 10 - Casa"; accents are removed here, and the caller uppercases the
        /// result.
        /// </summary>
        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            var endereco = ($"{documento.Sacado.TipoDeEndereco.RemoverAcentos()} {documento.Sacado.Endereco.RemoverAcentos()}" +
            $", {documento.Sacado.NumeroDoEndereco.RemoverAcentos()} - {documento.Sacado.ComplementoDoEndereco.RemoverAcentos()}").Trim();
            return endereco;
        }

        /// <summary>
        /// Sends only what RemovaSimbolos leaves of the CPF or CNPJ.
        /// </summary>
        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// The documents were already updated in place, so the shared registro is returned and the
        /// response is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possui credecimento!");
        }

        /// <summary>
        /// Builds an error object from a response: a non-empty body is deserialized into the error
        /// shape, while an empty body yields the numeric HTTP code as status and the transport
        /// ErrorMessage as detail.
        /// </summary>
        internal static RetornoErroSicoobPixV20 cne(IRestResponse restResponse)
        {
            var retErro = new RetornoErroSicoobPixV20();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                var erroDeserializer = new JsonDeserializer();
                retErro = erroDeserializer.Deserialize<RetornoErroSicoobPixV20>(restResponse);
            }
            else
            {
                retErro.status = ((int)restResponse.StatusCode).ToString();
                retErro.detail = restResponse.ErrorMessage;
            }

            return retErro;
        }
    }

    /// <summary>
    /// Holds the token endpoint reply; this code reads access_token and expires_in, the seconds
    /// added to DateTime.Now. The hyphenated not-before-policy name is mapped by the JsonProperty
    /// attribute.
    /// </summary>
    public class TokenSicoobPixV20
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public string token_type { get; set; }

        [JsonProperty("not-before-policy")]
        public int notbeforepolicy { get; set; }
        public string scope { get; set; }
    }
}
