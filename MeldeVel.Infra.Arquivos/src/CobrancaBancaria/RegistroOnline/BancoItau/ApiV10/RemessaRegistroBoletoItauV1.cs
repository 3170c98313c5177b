using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using RestSharp.Deserializers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10
{
    /// <summary>
    /// Classe responsável pelo processamento de informações de solicitação e resposta do WS de cobrança do Itaú V1.
    /// </summary>
    public class RemessaRegistroBoletoItauV1 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        private bool _reenvioPorToken;

        /// <summary>
        /// Construtor que inicializa os componentes de comunicação e API.
        /// </summary>
        public RemessaRegistroBoletoItauV1()
        {
            // The communicator and the API wrapper are fixed to the V1 implementations.
            // ConverteRetornoEmResposta casts ProcessoOnlineComunicador back to
            // RegistroBoletoOnlineItauComunicadorV1, so swapping the communicator type breaks that
            // cast.
            ComunicadorWebService = new RegistroBoletoOnlineItauComunicadorV1();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineItauApiV1();
        }

        /// <summary>
        /// Método responsável por obter o corpo da requisição no formato de JSON para cada documento de cobrança.
        /// </summary>
        /// <param name="documento">Documento de cobrança para um registro no WS.</param>
        /// <returns>O corpo da requisição no formato de JSON.</returns>
        /// <exception cref="Exception">Retorna uma exceção caso ocorra um erro no processo.</exception>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            // Registration is the only process with a body to preview. Every other process type
            // raises the shared "no preview" error instead of building a body.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return ObterJsonCorpoApi(documento);

                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService,
                        RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Método que processa a execução no WS para a cobrança bancária do Itaú V1.
        /// </summary>
        /// <returns>Retorna a lista de documentos de cobrança com informações atualizadas.</returns>
        /// <exception cref="Exception">Retorna uma exceção caso ocorra um erro no processo.</exception>
        protected internal override object ProcessarNoWebService()
        {
            // Only slip registration is handled here. Any other process fails before a token is
            // requested, so no request is sent.
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroBoleto)
            {
                throw new Exception(
                    $"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }

            // The token is checked once before the loop. If it is missing or expired it is
            // fetched, and every slip in the batch then reuses it unless a 421 forces a renewal
            // for one slip.
            var erroToken = ObterEPreencherTokenSeNecessario();

            // When the token cannot be obtained, nothing is sent. Each slip gets the same error
            // text, and its status is left as it was.
            if (!string.IsNullOrEmpty(erroToken))
            {
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
            foreach (var documento in documentos)
            {
                var objCorpo = ObterJsonCorpoApi(documento);
                // The body is stored on the slip before sending, so it is kept even when the
                // request or its handling throws.
                documento.JsonEnviadoNaApi = objCorpo.ToString();

                // This must run after the token step. ObterEPreencherTokenSeNecessario points
                // WsBaseUri at the token URI, and this call points it back at the registration URI
                // and loads the current token.
                PreencherDadosParaComunicacao(documento);
                RegistrarBoleto(objCorpo, documento);
            }

            // The slips are updated in place and the same list is returned.
            return documentos;
        }

        /// <summary>
        /// Método que realiza o teste de comunicação com o WS do Itaú.
        /// </summary>
        /// <returns>Retorna o resultado do teste de comunicação.</returns>
        /// <exception cref="Exception">Retorna uma exceção caso ocorra um erro no processo.</exception>
        protected override object TestarComunicacaoComunicacao()
        {
            var erroToken = ObterEPreencherTokenSeNecessario();

            // On failure the token error text is returned in place of the success message, so
            // callers get a string either way.
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
        }

        /// <summary>
        /// Método responsável por registrar um boleto.
        /// </summary>
        /// <param name="objCorpo">Objeto do corpo.</param>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <exception cref="Exception">Retorna uma exceção caso ocorra um erro no processo.</exception>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The raw response is passed through as object. A null response becomes an empty
            // JsonRetornoApi here.
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);
            var respostaContent = ((IRestResponse)resposta)?.Content ?? string.Empty;
            // The raw response text is kept for every attempt. After a 421 retry it holds the
            // response of the last attempt.
            documentoCobranca.JsonRetornoApi = respostaContent;

            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }

        /// <summary>
        /// Método que converte o resultado da execução em uma instância de <see cref="RetornoSucessoItauApiV10"/>.
        /// </summary>
        /// <param name="retorno">Retorno da execução.</param>
        /// <returns>Retorna a instância convertida em <see cref="RetornoSucessoItauApiV10"/>.</returns>
        /// <exception cref="Exception">Retorna uma exceção caso o retorno não seja de sucesso.</exception>
        private object ConverteRetornoEmResposta(object retorno)
        {
            // Only 200, 400, 421 and 422 get typed results. Any other status becomes the
            // communicator's error message, which is a plain object and ends up in the default
            // branch of PreencherDadosDaResposta.
            var data = (IRestResponse)retorno;

            switch ((int)data.StatusCode)
            {
                case 200:
                    return new JsonDeserializer().Deserialize<RetornoSucessoItauApiV10>(data);
                // A 421 is treated as a token problem. It is marked with ErroToken so that the
                // caller renews the token and sends again instead of rejecting the slip.
                case 421:
                {
                    var erroItauApi = RemessaRegistroBoletoItauV1.ConverterRespostaDeErro(data);

                    erroItauApi.ErroToken = true;
                    return erroItauApi;
                }
                // 400 and 422 carry validation errors, and these reject the slip.
                case 400:
                case 422:
                    return RemessaRegistroBoletoItauV1.ConverterRespostaDeErro(data);
            }

            var mensagemErro =
                ((RegistroBoletoOnlineItauComunicadorV1)this.ProcessoOnlineComunicador).ObterMensagemErro(data);
            return mensagemErro;
        }

        /// <summary>
        /// Método que preenche os dados recebidos no retorno da comunicação para o registro.
        /// </summary>
        /// <param name="objCorpo">Corpo em formato JSON do boleto.</param>
        /// <param name="documentoCobranca">Documento de cobrança</param>
        /// <param name="retorno">Retorno recebido no webservice.</param>        
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            // The result is one of three things: a success object, an error object, or any other
            // object whose ToString is the error text.
            var data = ConverteRetornoEmResposta(retorno);
            switch (data)
            {
                //Retorno de sucesso
                case RetornoSucessoItauApiV10 retornoSucesso:
                    // Only a 200 marks the slip as confirmed. The bank's nosso_numero overwrites
                    // the local value.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.NossoNumero = retornoSucesso.nosso_numero;
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
                //Retorno de erro
                case RetornoErroItauApiV10 retornoErroApi:
                {
                    // On a token error the slip is neither confirmed nor rejected here. Its status
                    // comes from the request resent once; a second token error rejects the slip
                    // with its message.
                    if (retornoErroApi.ErroToken && !_reenvioPorToken)
                    {
                        // The stored token was refused, so it is discarded to force a new one.
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // The token step redirects WsBaseUri to the token URI, so the
                            // registration settings and the new token must be reloaded before
                            // sending again.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            _reenvioPorToken = true;
                            try
                            {
                                RegistrarBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioPorToken = false;
                            }
                        }
                        else
                        {
                            // If renewal fails, the slip keeps its current status and only records
                            // the token error.
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }

                        break;
                    }

                    // Rejection records the general message first and then one entry per field
                    // error. A missing field list adds nothing beyond the general message.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(retornoErroApi.mensagem);
                    retornoErroApi.campos?.ForEach(c => documentoCobranca.ErrosRegistro.Add(c.mensagem));
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
                }
                // Unrecognised statuses add an error but leave StatusRegistro unchanged.
                default:
                    documentoCobranca.ErrosRegistro.Add(data.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }

        /// <summary>
        /// Método para preencher os dados para a comunicaçãos com a API.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            // The identifier is always padded to 14 digits, even for a CPF beneficiary. For
            // example, "123.456.789-01" becomes "00012345678901".
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
        }

        /// <summary>
        /// Método que verifica se é preciso obter um token e o preenche, caso seja.
        /// </summary>
        /// <returns>Retorna o erro o obtido na comunicação.</returns>
        private string ObterEPreencherTokenSeNecessario()
        {
            // A stored token is reused only while it is non-empty and its expiry is still in the
            // future on the local clock.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) &&
                RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            // This overwrites WsBaseUri with the token URI. Any request sent afterwards needs
            // PreencherDadosParaComunicacao first.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;

            var retornoToken = ComunicadorWebService.ObterToken();

            var tipo = retornoToken.GetType();
            // Any result other than TokenItauApi is treated as an error, and its text is returned.
            // The token and its expiry are left unchanged in that case.
            if (tipo != typeof(TokenItauApi)) return retornoToken.ToString();

            var tokenApi = (TokenItauApi)retornoToken;
            RegistroOnlineCobranca.Token = tokenApi.access_token;
            // The expiry is local time plus expires_in. For example, 300 seconds fetched at
            // 10:00:00 is valid until 10:05:00.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenApi.expires_in);
            return null;
        }

        /// <summary>
        /// Método que obtém o tipo de ambiente para o corpo da API.
        /// </summary>
        /// <returns>Retorna o tipo de ambiente para o corpo da API.</returns>
        private EnumTipoAmbienteProcessoApi ObterTipoDeAmbienteDoCorpo()
        {
            // Simulation is sent as production in the body's tipo_ambiente. Every other
            // environment is sent as it is.
            return RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao
                ? EnumTipoAmbienteProcessoApi.Producao
                : RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Método responsável por preencher o corpo da API. 
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança com os dados da requisição.</param>
        /// <returns>O corpo da API para a requisição.</returns>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            // Fixed registration, collection, product and subproduct values head every body.
            var objCorpo = new SimpleJson.JsonObject
            {
                { "tipo_ambiente", ObterTipoDeAmbienteDoCorpo().To<int>() },
                { "tipo_registro", 1 },
                { "tipo_cobranca", 1 },
                { "tipo_produto", "00006" },
                { "subproduto", "00008" }
            };

            var beneficiario = ObterBeneficiario(documentoCobranca);
            if (beneficiario != null)
            {
                objCorpo.Add("beneficiario", beneficiario);
            }

            objCorpo.Add("identificador_titulo_empresa", documentoCobranca.NumeroControle);
            objCorpo.Add("uso_banco", documentoCobranca.UsoDoBanco ?? "");
            objCorpo.Add("titulo_aceite", documentoCobranca.Aceito);

            var pagador = ObterPagador(documentoCobranca);
            objCorpo.Add("pagador", pagador);

            var sacador = ObterSacadorAvalista(documentoCobranca);
            if (sacador != null)
            {
                objCorpo.Add("sacador_avalista", sacador);
            }

            objCorpo.Add("tipo_carteira_titulo", documentoCobranca.Carteira);

            var moeda = ObterMoeda(documentoCobranca);
            objCorpo.Add("moeda", moeda);

            // The last character of NossoNumero is split off as its check digit. For example,
            // "123456789" is sent as "12345678" with digit "9". A null NossoNumero sends empty
            // strings.
            var nossoNumero = documentoCobranca.NossoNumero?.Trim() ?? "";
            objCorpo.Add("nosso_numero",
                nossoNumero.Length > 0 ? nossoNumero.Substring(0, nossoNumero.Length - 1) : "");
            objCorpo.Add("digito_verificador_nosso_numero",
                nossoNumero.Length > 0 ? nossoNumero.Substring(nossoNumero.Length - 1, 1) : "");

            objCorpo.Add("codigo_barras", documentoCobranca.CodigoDeBarras?.Trim() ?? "");
            objCorpo.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            // The amount goes out as a zero-padded string of 17 characters. For example, 1234.50
            // formats as "1,234.50", and with its symbols removed it would be padded to
            // "00000000000123450".
            objCorpo.Add("valor_cobrado",
                documentoCobranca.ValorDocumento.ToString("N2").RemovaSimbolos().PadLeft(17, '0'));
            // seu_numero is padded on the left with zeros to at least 10 characters. Longer values
            // are not cut.
            objCorpo.Add("seu_numero", documentoCobranca.NumeroDocumento.RemovaSimbolos().PadLeft(10, '0'));
            objCorpo.Add("especie", ObterEspecieDeDocumento(documentoCobranca));
            objCorpo.Add("data_emissao", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd"));

            // Partial payment is disabled. Payment type, quantities and installments are fixed for
            // every slip.
            objCorpo.Add("tipo_pagamento", 3);
            objCorpo.Add("indicador_pagamento_parcial", "false");
            objCorpo.Add("quantidade_pagamento_parcial", 0);
            objCorpo.Add("quantidade_parcelas", 0);

            // Keys are added in this order: instructions, rebate, interest, fine, discounts, then
            // divergent receipt. JsonObject.Add throws on a repeated key, so each helper must add
            // its keys only once.
            PreencherInstrucoes(objCorpo, documentoCobranca);
            PreencherAbatimento(documentoCobranca, objCorpo);
            PreencherInstrucaoJuros(objCorpo, documentoCobranca);
            PreencherInstrucaoMulta(objCorpo, documentoCobranca);
            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherRecebimentoDivergente(objCorpo);

            return objCorpo;
        }

        /// <summary>
        /// Método que obtém a espécie do documento.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Retorna a espécie convertida para o Itaú.</returns>
        private string ObterEspecieDeDocumento(DocumentoCobranca documentoCobranca)
        {
            var especies = new Dictionary<string, string>
            {
                { "DM", "01" },
                { "DMI", "01" },
                { "DR", "99" },
                { "DS", "08" },
                { "DSI", "08" },
                { "FAT", "05" },
                { "LC", "09" },
                { "ME", "04" },
                { "NCC", "99" },
                { "NCE", "99" },
                { "NCI", "99" },
                { "NCR", "99" },
                { "ND", "13" },
                { "NP", "02" },
                { "NPR", "99" },
                { "NS", "03" },
                { "Outros", "99" },
                { "PC", "99" },
                { "PD", "99" },
                { "RC", "05" },
                { "TM", "99" },
                { "TS", "17" },
            };

            // A type not in the table is sent unchanged. For a missing key, FirstOrDefault yields
            // a default pair whose Value is null, which triggers the fallback. The match is
            // case-sensitive, so "dm" is not mapped.
            return especies.ToList().FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento).Value ??
                   documentoCobranca.TipoDocumento;
        }

        /// <summary>
        /// Método que preenche as informações de abatimento.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <param name="objCorpo">Corpo da API.</param>
        private static void PreencherAbatimento(DocumentoCobranca documentoCobranca, SimpleJson.JsonObject objCorpo)
        {
            // A rebate of zero or less is sent as an empty string rather than being left out.
            objCorpo.Add("valor_abatimento",
                documentoCobranca.ValorAbatimento > 0 ? documentoCobranca.ValorAbatimento.ToString("N2").RemovaSimbolos() : "");
        }

        /// <summary>
        /// Método que preenche as informações de recebimento divergente.
        /// </summary>
        /// <param name="objCorpo">Corpo da API.</param>
        private static void PreencherRecebimentoDivergente(SimpleJson.JsonObject objCorpo)
        {
            // The divergent receipt authorization is always the same fixed value.
            var recebimentoDiv = new SimpleJson.JsonObject
            {
                { "tipo_autorizacao_recebimento", "1" },
            };
            objCorpo.Add("recebimento_divergente", recebimentoDiv);
        }

        /// <summary>
        /// Método que preenche as informações de desconto.
        /// </summary>
        /// <param name="objCorpo">Corpo da API.</param>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        private void PreencherDescontos(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Only discount messages meant for the remittance count. Messages aimed only at the
            // slip itself are ignored.
            var destinosEsperados = new List<DestinoMensagenEnum>()
                { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagens = documentoCobranca.Mensagens.Where(x =>
                destinosEsperados.Contains(x.DestinoEnum) &&
                x.TipoEnum == TipoMensagemEnum.Desconto).ToList();

            var desconto = new SimpleJson.JsonArray();
            // With no discount messages, a group with a single entry of tipo_desconto 0 is still
            // sent.
            if (!mensagens.Any())
            {
                var descJson = new SimpleJson.JsonObject()
                {
                    {"tipo_desconto", 0}
                };

                desconto.Add(descJson);
                objCorpo.Add("grupo_desconto", desconto);

                return;
            }

            foreach (var msg in mensagens)
            {
                // Every qualifying message becomes its own discount entry in message order. Each
                // entry is sent as a value, and its percentage is left empty.
                var descJson = new SimpleJson.JsonObject
                {
                    { "data_desconto", msg.Data.ToString("yyyy-MM-dd") },
                    { "tipo_desconto", msg.CodigoInstrucao },
                    { "valor_desconto", msg.Valor.ToString("N2").RemovaSimbolos() },
                    { "percentual_desconto", "" },
                };

                desconto.Add(descJson);
            }

            objCorpo.Add("grupo_desconto", desconto);
        }

        /// <summary>
        /// Método que preenche as informações de multa.
        /// </summary>
        /// <param name="objCorpo">Corpo da API.</param>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        private void PreencherInstrucaoMulta(SimpleJson.JsonObject objCorpo,
            DocumentoCobranca documentoCobranca)
        {
            // Only the first fine message is used. Unlike discounts, it is not filtered by
            // destination.
            var multaObj = documentoCobranca.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Multa);
            var multaJson = new SimpleJson.JsonObject();

            if (multaObj != null)
            {
                // A fixed-value fine sends only valor_multa. Every other code sends only
                // percentual_multa, formatted with five decimals.
                var cod = multaObj.CodigoInstrucao.To<int>();
                var valorMulta = cod == TipoMultaEnum.ValorFixo.To<int>()
                    ? multaObj.Valor.ToString("N2").RemovaSimbolos()
                    : "";
                var percentMulta = cod != TipoMultaEnum.ValorFixo.To<int>()
                    ? multaObj.Percentual.ToString("N5").RemovaSimbolos()
                    : "";

                multaJson.Add("data_multa", multaObj.Data.ToString("yyyy-MM-dd"));
                multaJson.Add("tipo_multa", cod);
                multaJson.Add("valor_multa", valorMulta);
                multaJson.Add("percentual_multa", percentMulta);
            }
            else
            {
                // With no fine message, only tipo_multa 3 is sent, with no date or amounts.
                multaJson.Add("tipo_multa", 3);
            }

            objCorpo.Add("multa", multaJson);
        }

        /// <summary>
        /// Método que preenche as informações de juros.
        /// </summary>
        /// <param name="objCorpo">Corpo da API.</param>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        private void PreencherInstrucaoJuros(SimpleJson.JsonObject objCorpo,
            DocumentoCobranca documentoCobranca)
        {
            // Only the first interest message is used, regardless of destination.
            var jurosObj = documentoCobranca.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Juros);
            var jurosJson = new SimpleJson.JsonObject();

            if (jurosObj != null)
            {
                // ValorPorDia sends only valor_juros. Every other code sends only
                // percentual_juros, with five decimals.
                var cod = jurosObj.CodigoInstrucao.To<int>();
                var valorJuros = cod == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>()
                    ? jurosObj.Valor.ToString("N2").RemovaSimbolos()
                    : "";
                var percentJuros = cod != TipoJurosPorAtrasoEnum.ValorPorDia.To<int>()
                    ? jurosObj.Percentual.ToString("N5").RemovaSimbolos()
                    : "";

                jurosJson.Add("data_juros", jurosObj.Data.ToString("yyyy-MM-dd"));
                jurosJson.Add("tipo_juros", cod);
                jurosJson.Add("valor_juros", valorJuros);
                jurosJson.Add("percentual_juros", percentJuros);
            }
            else
            {
                // With no interest message, only tipo_juros 5 is sent.
                jurosJson.Add("tipo_juros", 5);
            }

            objCorpo.Add("juros", jurosJson);
        }

        /// <summary>
        /// Método que preenche as informações de instruções.
        /// </summary>
        /// <param name="objCorpo">Corpo da API.</param>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        private static void PreencherInstrucoes(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Only the first protest message counts. Without one, instruction slot 1 is left out
            // entirely.
            var protesto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto);

            if (protesto != null)
            {
                // Protest counted in business days uses code 82, and in calendar days code 81. The
                // day count comes from the message.
                var protestoCod = documentoCobranca.ProtestoDiasUteis ? "82" : "81";

                objCorpo.Add("instrucao_cobranca_1", protestoCod);
                objCorpo.Add("quantidade_dias_1", protesto.DiasAplicar.ToString());
            }

            // The write-off or return instruction fills slot 2 only when CodigoBaixaDevolucao is
            // exactly 1.
            if (documentoCobranca.CodigoBaixaDevolucao != 1) return;

            objCorpo.Add("instrucao_cobranca_2", "92");
            objCorpo.Add("quantidade_dias_2", documentoCobranca.DiasParaBaixaDevolucao.ToString());
        }

        /// <summary>
        /// Método que preenche informações sobre a moeda.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Retorna as informações sobre a moeda.</returns>
        private static SimpleJson.JsonObject ObterMoeda(DocumentoCobranca documentoCobranca)
        {
            // Foreign currency uses code "02", and otherwise "09".
            var codigoComercial = documentoCobranca.MoedaEstrangeira ? "02" : "09";

            var objJson = new SimpleJson.JsonObject
            {
                { "codigo_moeda_cnab", codigoComercial }
            };

            // A currency quantity is sent only when positive, formatted with five decimals.
            if (documentoCobranca.QuantidadeMoeda > 0)
            {
                objJson.Add("quantidade_moeda",
                    documentoCobranca.QuantidadeMoeda.ToString("N5").RemovaSimbolos());
            }

            return objJson;
        }

        /// <summary>
        /// Método responsável por preencher informações do beneficiario.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Retorna as informações do beneficiário.</returns>
        private static SimpleJson.JsonObject ObterBeneficiario(DocumentoCobranca documentoCobranca)
        {
            // A CNPJ beneficiary is padded to 14 digits, and any other inscription type to 11.
            // Cedente is dereferenced before the null-conditional checks, so a null Cedente throws
            // here.
            return new SimpleJson.JsonObject
            {
                {
                    "cpf_cnpj_beneficiario",
                    documentoCobranca.Cedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                        ? documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
                        : documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                },
                { "agencia_beneficiario", documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia?.RemovaSimbolos() },
                { "conta_beneficiario", ObterContaBeneficiario(documentoCobranca) },
                { "digito_verificador_conta_beneficiario", ObterDigitoVerificadorContaBeneficiario(documentoCobranca) }
            };
        }

        /// <summary>
        /// Método responsável por preencher informações do pagador.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Retorna as informações do pagador.</returns>
        private static SimpleJson.JsonObject ObterPagador(DocumentoCobranca documentoCobranca)
        {
            // The payer defaults the other way round: CPF pads to 11, and every other type to 14.
            var pagador = new SimpleJson.JsonObject
            {
                {
                    "cpf_cnpj_pagador",
                    documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                        ? documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                        : documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
                },
                {
                    "nome_pagador",
                    documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ')
                        .Substring(0, 30)
                },

                {
                    "logradouro_pagador",
                    ObterEnderecoPagador(documentoCobranca).PadRight(40, ' ').Substring(0, 40)
                },
                {
                    "bairro_pagador",
                    documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos()
                        .PadRight(15, ' ').Substring(0, 15)
                },
                {
                    "cidade_pagador",
                    documentoCobranca.Sacado?.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(20, ' ')
                        .Substring(0, 20)
                },
                {
                    "uf_pagador",
                    documentoCobranca.Sacado?.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2)
                },
                {
                    "cep_pagador",
                    documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0')
                },
            };

            // The email group is sent only when the address has something besides whitespace.
            if (string.IsNullOrEmpty(documentoCobranca.Sacado?.EnderecoDeEmail?.Trim())) return pagador;

            var grupo = new SimpleJson.JsonArray();
            grupo.Add(new SimpleJson.JsonObject
                { { "email_pagador", documentoCobranca.Sacado?.EnderecoDeEmail?.PadRight(100, ' ').Substring(0, 100) } });
            pagador.Add("grupo_email_pagador", grupo);

            return pagador;
        }

        /// <summary>
        /// Método que obtém o endereço pagador em um formato esperado pela API.
        /// <param name="documento">Documento origem das informações.</param>
        /// </summary>
        /// <returns>Endereço do sacado em um único campo.</returns>
        private static string ObterEnderecoPagador(DocumentoCobranca documento)
        {
            // Missing parts still leave their separators in place. A payer with only a street and
            // number gives "RUA X, 10 -" before padding.
            var enderecoPagador = string.Concat(
                documento.Sacado.TipoDeEndereco?.RemoverAcentos(),
                " ",
                documento.Sacado.Endereco?.RemoverAcentos(),
                ", ",
                documento.Sacado.NumeroDoEndereco?.RemoverAcentos(),
                " - ",
                documento.Sacado.ComplementoDoEndereco?.RemoverAcentos()).Trim();
            
            enderecoPagador = enderecoPagador.TrimStart().EmMaiusculo();
            return enderecoPagador;
        }

        /// <summary>
        /// Método responsável por preencher informações do sacador/avalista.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Retorna as informações do sacador/avalista.</returns>
        private static SimpleJson.JsonObject ObterSacadorAvalista(DocumentoCobranca documentoCobranca)
        {
            // No guarantor block is sent when the guarantor has no name. SacadorAvalista itself
            // must not be null.
            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.Nome)) return null;

            var sacadorAvalista = new SimpleJson.JsonObject
            {
                {
                    "nome_sacador_avalista",
                    documentoCobranca.SacadorAvalista?.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ')
                        .Substring(0, 30)
                },
            };

            // Each optional guarantor field is added only when it is non-empty, so the bank never
            // receives blank guarantor keys.
            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.CnpjCpf))
            {
                sacadorAvalista.Add("cpf_cnpj_sacador_avalista",
                    documentoCobranca.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                        ? documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
                        : documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                );
            }

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Endereco))
            {
                sacadorAvalista.Add("logradouro_sacador_avalista",
                    documentoCobranca.SacadorAvalista?.Endereco?.EmMaiusculo().RemovaSimbolos().PadRight(40, ' ')
                        .Substring(0, 40)
                );
            }

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.BairroDoFavorecido))
            {
                sacadorAvalista.Add("bairro_sacador_avalista",
                    documentoCobranca.SacadorAvalista?.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos()
                        .PadRight(15, ' ').Substring(0, 15)
                );
            }

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Cidade))
            {
                sacadorAvalista.Add("cidade_sacador_avalista",
                    documentoCobranca.SacadorAvalista?.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(20, ' ')
                        .Substring(0, 20)
                );
            }

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Uf))
            {
                sacadorAvalista.Add("uf_sacador_avalista",
                    documentoCobranca.SacadorAvalista?.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ')
                        .Substring(0, 2)
                );
            }

            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Cep)) return sacadorAvalista;
            
            sacadorAvalista.Add("cep_sacador_avalista",
                documentoCobranca.SacadorAvalista?.Cep?.Trim().RemovaSimbolos().PadLeft(8, '0')
            );

            return sacadorAvalista;
        }

        /// <summary>
        /// Método que obtém o digito verificador da conta.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Digito verificador da conta com o zero a esquerda.</returns>
        private static string ObterDigitoVerificadorContaBeneficiario(DocumentoCobranca documentoCobranca)
        {
            // An explicit check digit wins. Only when it is blank is the digit taken from the part
            // after "-" in the account number.
            var digitoVerificadorConta = documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta ?? "";

            if (!string.IsNullOrEmpty(digitoVerificadorConta.Trim())) return digitoVerificadorConta;

            var tamanhoConta = documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.Split('-')?.Length;

            // The split count is compared as a nullable number, so a null account number yields
            // false and keeps the empty digit.
            decimal? resultado = tamanhoConta;
            if (resultado > 1)
                digitoVerificadorConta =
                    documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.Split('-')[1];

            return digitoVerificadorConta;
        }

        /// <summary>
        /// Método que obtém o número de conta do beneficiário.
        /// </summary>
        /// <param name="documentoCobranca">Documento de cobrança.</param>
        /// <returns>Conta beneficiário completa com o zeros à esquerda.</returns>
        private static string ObterContaBeneficiario(DocumentoCobranca documentoCobranca)
        {
            // The part before "-" is padded to at least 7 digits. For example, "12345-6" becomes
            // "0012345", and a null account becomes "0000000".
            var conta = documentoCobranca.ContaCorrenteCedente.NumeroDaConta?
                            .Split('-')[0].PadLeft(7, '0') ??
                        "0".PadLeft(7, '0');

            return conta;
        }

        /// <summary>
        /// Método que obtém uma resposta a partir do retorno bruto do registro.
        /// </summary>
        /// <param name="resposta">Resposta bruto.</param>
        /// <returns>Retorna o registro de cobrança</returns>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            // Results are written straight onto the documents, so the registry itself is returned
            // and the raw response is not used.
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Método que executa o credenciamento no WS. 
        /// </summary>
        /// <returns>O retorno da operação.</returns>
        /// <exception cref="Exception">Retorna uma excessão caso o método seja requisitado.</exception>
        protected internal override object Credenciamento()
        {
            // This API has no credentialing step, so the call always fails.
            throw new Exception("API não possuir credecimento!");
        }


        /// <summary>
        /// Método responsável por converter o retorno do WScode de falha na comunicação.
        /// </summary>
        /// <param name="restResponse">Objeto de resposta do comunicador.</param>
        /// <returns>Retorna um objeto do em formato de retorno de erro da API. </returns>
        internal static RetornoErroItauApiV10 ConverterRespostaDeErro(IRestResponse restResponse)
        {
            var objetoRetorno = new RetornoErroItauApiV10();


            // An empty body cannot be deserialized, so the HTTP status code and the transport
            // error message are used instead.
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                objetoRetorno = new JsonDeserializer().Deserialize<RetornoErroItauApiV10>(restResponse);
            }
            else
            {
                objetoRetorno.codigo = restResponse.StatusCode.To<int>().ToString();
                objetoRetorno.mensagem = restResponse.ErrorMessage;
            }

            return objetoRetorno;
        }
    }
}
