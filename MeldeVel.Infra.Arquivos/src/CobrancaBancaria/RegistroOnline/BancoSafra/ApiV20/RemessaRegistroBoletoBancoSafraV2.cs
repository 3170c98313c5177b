/*
 * Registers boletos with the bank's V2 API one document at a time, building a JSON body from each
 * DocumentoCobranca and writing the result back onto that document. A bearer token is cached on
 * RegistroOnlineCobranca and fetched only when it is empty or expired. ComunicadorWebService is
 * shared state: fetching a token points it at the token URI, so PreencherDadosParaComunicacao must
 * run after that to point it back at the registration URI. If a response is flagged as a token
 * error, the cached token is dropped and the same body is sent again once a new token is obtained.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV20
{
    public class RemessaRegistroBoletoBancoSafraV2 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// The communicator and the API description are fixed per instance, so every call on this
        /// object uses the same ComunicadorWebService.
        /// </summary>
        public RemessaRegistroBoletoBancoSafraV2()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBancoSafraComunicadorV2();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBancoSafraApiV2();

        }
        /// <summary>
        /// Only boleto registration is supported; any other process type throws before any network
        /// call is made.
        /// </summary>
        internal protected override object ProcessarNoWebService()
        {
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroBoleto)
                throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

            // A single token check covers the whole batch, so documents share one token unless a
            // response later reports a token error.
            var erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
            {
                // If the token cannot be obtained, no document is sent; each one gets the same
                // token error text and the list is returned unchanged otherwise.
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
            foreach (var documentoCobranca in documentosCobranca)
            {
                var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                // The body is kept on the document as sent, so it can be inspected later even if
                // registration fails.
                documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                // This runs for each document because the Identificador comes from that document's
                // cedente, and because a token refresh may have repointed the communicator.
                PreencherDadosParaComunicacao(documentoCobranca);
                RegistrarBoleto(objCorpo, documentoCobranca);
            }

            return documentosCobranca;
        }

        /// <summary>
        /// Clearing the token and setting its validity to DateTime.MinValue forces a real token
        /// request, so the test checks the credentials and not a cached value.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + this.RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// Posts the body, stores the raw response content (or an empty string) on the document,
        /// and then hands the response object to PreencherDadosDaResposta for mapping.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);

            var respostaApiJson = ((IRestResponse)resposta)?.Content ?? String.Empty;
            documentoCobranca.JsonRetornoApi = respostaApiJson;

            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }

        /// <summary>
        /// Maps a typed result onto the document; any response that is neither the success type nor
        /// the error type leaves the status unchanged.
        /// </summary>
        private void PreencherDadosDaResposta(Object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            // An error whose normalized codigo is "500" is recorded with the status NaoAlterar
            // instead of Rejeitado; since codigo drops leading zeros, "0500" also matches.
            List<String> listaDeErrosSemReenviar = new List<string>() { "500" };

            switch (resposta)
            {
                case RetornoSucessoBancoSafraApiV2 retornoSucessoBancoSafraApiV2:
                    // On success, the number the bank assigns becomes the document's NossoNumero,
                    // replacing the value that was sent as numeroCliente.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.NossoNumero = retornoSucessoBancoSafraApiV2.numero;
                    documentoCobranca.LinhaDigitavel = retornoSucessoBancoSafraApiV2.linhaDigitavel;
                    break;
                case RetornoErroBancoSafraApiV2 retornoErroBancoSafraApiV2:
                    if (retornoErroBancoSafraApiV2.ErroToken)
                    {
                        // The cached token was refused by the server, so it is cleared to force a
                        // fresh token request.
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        // A new token is requested right away; on success, the communicator is
                        // refreshed and the same body is sent again through a recursive call to
                        // RegistrarBoleto.
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {

                            // If the new token also fails, the document is rejected with the token
                            // error text and is not resent.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }

                        break;
                    }

                    // The error text has the form "codigo - mensagem", for example "400 - campo
                    // invalido", and both parts fall back to code and message when they are empty.
                    var erro = retornoErroBancoSafraApiV2.codigo + " - " + retornoErroBancoSafraApiV2.mensagem;

                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;

                    if (listaDeErrosSemReenviar.Contains(retornoErroBancoSafraApiV2.codigo))
                    {
                        erro = retornoErroBancoSafraApiV2.codigo + " - " + retornoErroBancoSafraApiV2.mensagem;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    documentoCobranca.ErrosRegistro.Add(erro);
                    break;
            }
        }

        /// <summary>
        /// Copies the current token, the registration URI, the keys and the environment into the
        /// shared communicator, undoing the token URI set by ObterEPreencherTokenSeNecessario.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            // The cedente's CNPJ/CPF is stripped of symbols and zero-padded to 14 digits, so an
            // 11-digit CPF gets three leading zeros.
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');

        }

        /// <summary>
        /// Returns null when a usable token is already cached or a new one was stored, or returns
        /// the error text "codigo - mensagem" when the token call fails.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // Reuse needs both a non-empty token and a validity still in the future; either
            // condition failing triggers a new request.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // Points the shared communicator at the token endpoint; callers must restore the
            // registration URI before posting a boleto.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var objTokenResposta = ComunicadorWebService.ObterToken();

            // Any response that is not a token object is cast to the error type, so the
            // communicator is expected to return only these two types.
            var tipoObjetoResposta = objTokenResposta.GetType();
            if (tipoObjetoResposta != typeof(TokenBancoSafraApiV2))
            {
                var tokenError = (RetornoErroBancoSafraApiV2) objTokenResposta;
                var errorToken = tokenError.codigo + " - " + tokenError.mensagem;
                return errorToken;
            }
            var objToken = (TokenBancoSafraApiV2) objTokenResposta;
            // The token is stored with its type prefix, for example "Bearer abc123", so it can be
            // used as is by the communicator.
            RegistroOnlineCobranca.Token = objToken.token_type + " " + objToken.access_token;
            // Validity is measured from the local clock: an expires_in of 3600 makes the token
            // valid for one hour from now.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(objToken.expires_in);

            return null;
        }

        /// <summary>
        /// Builds the request body: account data at the top level, with a nested "documento" object
        /// that holds the title, the charges, the parties and the messages.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            // The text before any hyphen is kept and the separate check digit is appended: agency
            // "0123-4" with digit "4" gives "01234", and a number with no hyphen is used whole.
            var agencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia;
            var conta = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            // Only the first invoice key is sent; with no invoices, "danfe" is an empty string.
            var chaveDanfe = documentoCobranca.NotasFiscais.FirstOrDefault()?.Chave ?? "";
            const int codigoReal = 9;

            dynamic objBodyJson = new SimpleJson.JsonObject
            {
                { "agencia", agencia },
                { "conta", conta },
                { "fidc", 0 },
                { "danfe", chaveDanfe },
            };

            // The due date is formatted as yyyy-MM-dd, and the amount is converted to double and
            // rounded to two decimals, so 10.005 can become 10.0 or 10.01 depending on how the
            // double represents it.
            dynamic objDoc = new SimpleJson.JsonObject
            {
                { "numero", documentoCobranca.NumeroDocumento.RemovaSimbolos() },
                { "numeroCliente", documentoCobranca.NossoNumero.RemovaSimbolos() },
                {"diasDevolucao", documentoCobranca.DiasParaBaixaDevolucao},
                {"especie", documentoCobranca.TipoDocumento},
                { "dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                { "valor", Math.Round(documentoCobranca.ValorDocumento.To<Double>(), 2) },
                { "codigoMoeda", codigoReal },
            };

            // The order of the Preencher calls sets the order of keys in the JSON object, and
            // quantidadeDiasProtesto is always present, even as 0.
            PreencherProtesto(objDoc, documentoCobranca);
            objDoc.Add("identificacaoAceite", documentoCobranca.Aceito);
            objDoc.Add("campoLivre", documentoCobranca.NumeroControle);
            objDoc.Add("valorAbatimento", Math.Round(documentoCobranca.ValorAbatimento.To<Double>(), 2));

            PreencherDescontos(objDoc, documentoCobranca);
            PreencherMultaEJuros(objDoc, documentoCobranca);
            PreencherPagador(objDoc, documentoCobranca);
            PreencherBeneficiario(objDoc, documentoCobranca);
            PreencherMensagens(objDoc, documentoCobranca);

            objBodyJson.Add("documento", objDoc);

            return objBodyJson;
        }

        /// <summary>
        /// Sends messages meant for the remittance, sorted by date and numbered from position 1;
        /// with none, the "mensagens" key is left out.
        /// </summary>
        private void PreencherMensagens(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagens = documentoCobranca.Mensagens
                                                .Where(x => destinoMensagenm.Contains(x.DestinoEnum))
                                                .OrderBy(x => x.Data).ToList();

            if (!mensagens.Any()) return;

            dynamic objMensagem = new SimpleJson.JsonArray();
            var msgIndex = 0;
            mensagens.ForEach(m =>
            {
                msgIndex++;
                // HTML tags are removed from each description before it is sent.
                dynamic objMsg = new SimpleJson.JsonObject { { "posicao", msgIndex }, { "descricao", m.Descricao.RemoverTagHtml() } };
                objMensagem.Add(objMsg);
            });

            objDoc.Add("mensagens", objMensagem);
        }

        /// <summary>
        /// Only a CPF maps to "F"; every other registration type, including unknown ones, is sent
        /// as "J".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J";
        }

        /// <summary>
        /// Uses the first protest message meant for the remittance; without one, 0 protest days are
        /// sent.
        /// </summary>
        private static void PreencherProtesto(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protesto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tipoDestino.Contains(x.DestinoEnum));
            var quantidadeDiasProtesto = protesto?.DiasAplicar ?? 0;
            objDoc.Add("quantidadeDiasProtesto", quantidadeDiasProtesto);
        }

        /// <summary>
        /// Sends up to three discounts, ordered by date, in a single "desconto" object with the
        /// fields data/valor, data2/valor2 and data3/valor3; any discounts beyond the third are
        /// ignored.
        /// </summary>
        private void PreencherDescontos(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var descontos = documentoCobranca.Mensagens
                                                .Where(x => destinoMensagenm.Contains(x.DestinoEnum) & x.TipoEnum == TipoMensagemEnum.Desconto)
                                                .OrderBy(x => x.Data).ToList();
            // With no discount, the "desconto" key is left out completely.
            if (!descontos.Any())
                return;

            var descontoPrimeiro = descontos.FirstOrDefault();
            if (descontoPrimeiro == null) return;
            dynamic jsonDesconto = new SimpleJson.JsonObject
            {
                { "data", descontoPrimeiro.Data.ToString("yyyy-MM-dd") },
                {"valor", Math.Round(descontoPrimeiro.Valor.To<Double>(), 2)}
            };

            // Skip(1) and Skip(2) pick the second and third discounts by date; a missing one ends
            // the object at the last discount present.
            var descontoSegundo = descontos.Skip(1).FirstOrDefault();
            if (descontoSegundo == null)
            {
                objDoc.Add("desconto", jsonDesconto);
            }
            else
            {
                jsonDesconto.Add("data2", descontoSegundo.Data.ToString("yyyy-MM-dd"));
                jsonDesconto.Add("valor2", Math.Round(descontoSegundo.Valor.To<Double>(), 2));

                var descontoTerceiro = descontos.Skip(2).FirstOrDefault();
                if (descontoTerceiro == null)
                {
                    objDoc.Add("desconto", jsonDesconto);
                }
                else
                {
                    jsonDesconto.Add("data3", descontoTerceiro.Data.ToString("yyyy-MM-dd"));
                    jsonDesconto.Add("valor3", Math.Round(descontoTerceiro.Valor.To<Double>(), 2));
                    objDoc.Add("desconto", jsonDesconto);
                }
            }
        }

        /// <summary>
        /// Both the fine and the interest go under the single "multa" key, each with its own date
        /// and rate fields, and each is present only when its message exists.
        /// </summary>
        private void PreencherMultaEJuros(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            var juros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null && multa == null) return;

            dynamic multaOuJuros = new SimpleJson.JsonObject();

            if (multa != null)
            {
                multaOuJuros.Add("dataMulta", multa.Data.ToString("yyyy-MM-dd"));
                // Rates are rounded to six decimals, so 2.0000004 is sent as 2.0.
                multaOuJuros.Add("porcentagem", Math.Round(multa.Percentual.To<Double>(), 6));
            }

            if (juros != null)
            {
                multaOuJuros.Add("dataJuros", juros.Data.ToString("yyyy-MM-dd"));
                multaOuJuros.Add("taxaJuros", Math.Round(juros.Percentual.To<Double>(), 6));
            }

            objDoc.Add("multa", multaOuJuros);
        }

        /// <summary>
        /// Builds the payer block from Sacado; each text field is uppercased, stripped of symbols
        /// and padded before being cut, so Substring cannot fail on short values.
        /// </summary>
        private void PreencherPagador(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {
            // A null name stays null through ?. and is sent as null; a 35-character name is cut to
            // its first 30 characters, and the padding is trimmed away again.
            dynamic pagador = new SimpleJson.JsonObject()
            {
                {"nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim()},
                {"tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Sacado.TipoDeInscricao)},
                {"numeroDocumento", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(14, '0')},
            };

            // A null street becomes an empty string here, so logradouro is sent as "" and not as
            // null.
            var logradouro = documentoCobranca.Sacado.Endereco?.EmMaiusculo().RemovaSimbolos() ?? "";
            // UF is cut to 2 characters but not trimmed, so a one-letter value keeps a trailing
            // space; the CEP is left-padded with zeros, so "1310100" becomes "01310100".
            dynamic endereco = new SimpleJson.JsonObject()
            {
                { "logradouro", logradouro.PadRight(40, ' ').Substring(0, 40).Trim() },
                {"bairro", documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(10, ' ').Substring(0, 10).Trim()},
                {"cidade", documentoCobranca.Sacado.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(15, ' ').Substring(0, 15).Trim()},
                {"uf", documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2)},
                {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0')},
            };

            pagador.Add("endereco", endereco);

            objDoc.Add("pagador", pagador);
        }

        /// <summary>
        /// Same rules as PreencherPagador, applied to Cedente: 30-character name, 40-character
        /// street, 10-character district, 15-character city.
        /// </summary>
        private void PreencherBeneficiario(dynamic objDoc, DocumentoCobranca documentoCobranca)
        {

            dynamic beneficiario = new SimpleJson.JsonObject()
            {
                {"nome", documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim()},
                {"tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Cedente.TipoDeInscricao)},
                {"numeroDocumento", documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0')},
            };

            var logradouro = documentoCobranca.Cedente.Endereco?.EmMaiusculo().RemovaSimbolos() ?? "";
            dynamic endereco = new SimpleJson.JsonObject()
            {
                { "logradouro", logradouro.PadRight(40, ' ').Substring(0, 40).Trim() },
                {"bairro", documentoCobranca.Cedente.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(10, ' ').Substring(0, 10).Trim()},
                {"cidade", documentoCobranca.Cedente.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(15, ' ').Substring(0, 15).Trim()},
                {"uf", documentoCobranca.Cedente.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2)},
                {"cep", documentoCobranca.Cedente.Cep.RemovaSimbolos().PadLeft(8, '0')},
            };

            beneficiario.Add("endereco", endereco);

            objDoc.Add("beneficiario", beneficiario);
        }

        /// <summary>
        /// Returns RegistroOnlineCobranca as it is; the results were already written onto its
        /// documents during processing.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object response)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no credentialing, so the call always throws.
        /// </summary>
        internal protected override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
