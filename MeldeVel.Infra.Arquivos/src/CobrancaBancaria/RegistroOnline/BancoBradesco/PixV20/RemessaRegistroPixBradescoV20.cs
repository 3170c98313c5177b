/*
 * Registers and queries PIX charges with due date for a list of billing documents over REST.
 * ProcessarNoWebService first makes sure a token is present. Then, for each document, it sends a
 * PUT with the JSON built by ObterCorpoCobranca and its Adicionar helpers, or a GET, to "cobv/"
 * plus the document's TxIdPix. Status, QR code, link, errors and settlement data are written back
 * onto each document. The token and its expiry live on RegistroOnlineCobranca and are shared by
 * every request. The single ComunicadorWebService is reconfigured before each call, because
 * fetching a token points it at a different base URI than registration does.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixV20
{
    public class RemessaRegistroPixBradescoV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        public RemessaRegistroPixBradescoV20()
        {
            // The base class uses this communicator and this API descriptor for every request made
            // by this class.
            ComunicadorWebService = new RegistroOnlinePixBradescoComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixBradescoApiV20();
        }

        /// <summary>
        /// Only the registration process has a preview: it returns the same body RegistrarPix would
        /// send, without contacting the bank; any other process throws.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return ObterCorpoCobranca(documento);

                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }
        protected internal override object ProcessarNoWebService()
        {
            var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;

            string erroToken = ObterEPreencherTokenSeNecessario();
            // If the token cannot be obtained, every document receives the same error text and the
            // list is returned without any request being sent; no document status is changed here.
            if (!string.IsNullOrEmpty(erroToken))
            {
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    RegistrarPix(documentos);
                    return documentos;

                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                    ConsultarPix(documentos);
                    return documentos;

                default:
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Each document is sent on its own, so one rejection does not stop the rest of the list.
        /// </summary>
        private void RegistrarPix(List<DocumentoCobranca> documentos)
        {
            foreach (var documento in documentos)
            {
                JsonObject jsonObject = ObterCorpoCobranca(documento);
                // The body is stored before sending, so it is kept on the document even when the
                // request fails.
                documento.JsonEnviadoNaApi = jsonObject.ToString();

                IRestResponse resposta = ExecutarComRenovacaoDeToken(Method.PUT, jsonObject, "cobv/" + documento.TxIdPix);
                documento.JsonRetornoApi = resposta.Content;

                if (!resposta.IsSuccessful)
                {
                    documento.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    // A failed registration is marked Rejeitado and carries the error lines parsed
                    // from the response.
                    documento.ErrosRegistro.AddRange(ObterErros(resposta));
                    continue;
                }

                RetornoSucessoPixBradescoV20 retorno = new JsonDeserializer().Deserialize<RetornoSucessoPixBradescoV20>(resposta);
                documento.StatusRegistro = ObterStatusRetornoPix(retorno.Status);
                // The QR code and link are overwritten only when the response brings a non-empty
                // value, so values already on the document survive a response that lacks them.
                if (!string.IsNullOrEmpty(retorno.PixCopiaECola))
                    documento.QrCodePix = retorno.PixCopiaECola;
                if (!string.IsNullOrEmpty(retorno.Location))
                    documento.LinkUrlPix = retorno.Location;
            }
        }

        /// <summary>
        /// Unlike registration, a failed query sets NaoAlterar instead of Rejeitado, so a
        /// communication error does not change the stored state of the charge.
        /// </summary>
        private void ConsultarPix(List<DocumentoCobranca> documentos)
        {
            foreach (var documento in documentos)
            {
                IRestResponse resposta = ExecutarComRenovacaoDeToken(Method.GET, null, "cobv/" + documento.TxIdPix);
                documento.JsonRetornoApi = resposta.Content;

                if (!resposta.IsSuccessful)
                {
                    documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    documento.ErrosRegistro.AddRange(ObterErros(resposta));
                    continue;
                }

                RetornoSucessoPixBradescoV20 retorno = new JsonDeserializer().Deserialize<RetornoSucessoPixBradescoV20>(resposta);

                documento.StatusRegistro = ObterStatusRetornoPix(retorno.Status);
                // For a cancelled charge the bank's status text itself (for example
                // "REMOVIDA_PELO_PSP") is added as an error line.
                if (documento.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    documento.ErrosRegistro.Add("PIX: " + retorno.Status);

                // Settlement data is filled only for CONCLUIDA, which maps to Baixado; every other
                // status ends here.
                if (documento.StatusRegistro != StatusDeBoletoEnum.Baixado)
                    continue;

                // Only the first received payment is used. If the list is null or empty, the dates
                // become null and both amounts become 0.
                var pix = retorno.Pix?.FirstOrDefault();

                OcorrenciaCobranca ocorrencia = documento.OcorrenciaCobranca;
                ocorrencia.Banco = RegistroOnlineCobranca.BancoCodigo;
                ocorrencia.Pagamento = true;
                ocorrencia.DataCredito = pix?.DataPagamento.ToString("dd/MM/yyyy");
                ocorrencia.DataOcorrencia = pix?.DataPagamento.ToString("dd/MM/yyyy");
                // Payment occurrences are recorded with code "00", and the paid and credited
                // values are both taken from the same PIX amount.
                ocorrencia.OcorrenciaCodigo = "00";
                ocorrencia.ValorPago = pix?.Valor ?? 0m;
                ocorrencia.ValorCredito = pix?.Valor ?? 0m;
                ocorrencia.ModalidadeId = (int)documento.ModalidadeDeBoleto;
                ocorrencia.NossoNumero = documento.NossoNumero;
                ocorrencia.NumeroControle = documento.NumeroControle;
                ocorrencia.NumeroDocumento = documento.NumeroDocumento;
                ocorrencia.LinkUrlPix = documento.LinkUrlPix;
                ocorrencia.QrCodePix = documento.QrCodePix;
                ocorrencia.TxIdPix = documento.TxIdPix;
                ocorrencia.HistoricoDiario = "Liquidação PIX " + documento.TxIdPix;
            }
        }

        /// <summary>
        /// Maps the bank's charge status text to a local status; an unknown or null status becomes
        /// NaoAlterar, so the document is left as it was.
        /// </summary>
        private static StatusDeBoletoEnum ObterStatusRetornoPix(string status) => status switch
        {
            "ATIVA" => StatusDeBoletoEnum.Confirmado,
            "CONCLUIDA" => StatusDeBoletoEnum.Baixado,
            "REMOVIDA_PELO_USUARIO_RECEBEDOR" or "REMOVIDA_PELO_PSP" => StatusDeBoletoEnum.Cancelado,
            _ => StatusDeBoletoEnum.NaoAlterar
        };

        /// <summary>
        /// A response whose trimmed body is empty or does not start with "{" becomes a single line
        /// of the form "code - text". For example, a 503 with an empty body gives "503 - " followed
        /// by the transport's ErrorMessage. Any other body is read as the error JSON.
        /// </summary>
        private static List<string> ObterErros(IRestResponse resposta)
        {
            var codigoHttp = ((int)resposta.StatusCode).ToString();
            var conteudo = resposta.Content?.Trim();
            if (string.IsNullOrEmpty(conteudo) || !conteudo.StartsWith("{"))
                return new List<string> { codigoHttp + " - " + (string.IsNullOrEmpty(conteudo) ? resposta.ErrorMessage : conteudo) };

            return new JsonDeserializer().Deserialize<RetornoErroPixBradescoV20>(resposta).ObterErros(codigoHttp);
        }

        /// <summary>
        /// Only an HTTP 401 triggers a renewal, and the request is retried just once. If the
        /// renewal itself fails, the original 401 response is returned, so the caller records its
        /// errors.
        /// </summary>
        private IRestResponse ExecutarComRenovacaoDeToken(Method metodo, JsonObject corpo, string complementoUrl)
        {
            var resposta = Executar(metodo, corpo, complementoUrl);
            if (resposta.StatusCode != HttpStatusCode.Unauthorized)
                return resposta;

            // Clearing the token makes ObterEPreencherTokenSeNecessario request a new one even
            // when the stored expiry is still in the future.
            RegistroOnlineCobranca.Token = string.Empty;
            return string.IsNullOrEmpty(ObterEPreencherTokenSeNecessario()) ? Executar(metodo, corpo, complementoUrl) : resposta;
        }

        /// <summary>
        /// The communicator's base URI is reset to the registration URI on every call, because
        /// fetching a token switches it to the token URI.
        /// </summary>
        private IRestResponse Executar(Method metodo, JsonObject corpo, string complementoUrl)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            return (IRestResponse)ComunicadorWebService.ExecutarRequisicao(metodo, corpo, complementoUrl);
        }

        /// <summary>
        /// Reuses the stored token while it is non-empty and not expired. Otherwise it requests a
        /// new one and returns null on success, or the text of whatever the communicator returned
        /// instead of a token.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;

            var retorno = ComunicadorWebService.ObterToken(null);
            if (retorno is not TokenBradescoApiV10 token)
                return retorno.ToString();

            // The stored value already includes the scheme, for example "Bearer" plus a space plus
            // the access token. With expires_in 3600, the expiry is set to one hour from now.
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        /// <summary>
        /// Builds the charge body from the document. Payer text goes through col, and lengths are
        /// capped at 200 for the name and address and 140 for the payer request.
        /// </summary>
        private static JsonObject ObterCorpoCobranca(DocumentoCobranca documentoCobranca)
        {
            var sacado = documentoCobranca.Sacado;
            // Blank parts are dropped before joining. For example, type "RUA", street "FLORES",
            // number "10" and an empty complement give "RUA FLORES, 10".
            var enderecoCompleto = string.Join(", ", new[]
            {
                (col(sacado.TipoDeEndereco) + " " + col(sacado.Endereco)).Trim(),
                col(sacado.NumeroDoEndereco),
                col(sacado.ComplementoDoEndereco)
            }.Where(parte => !string.IsNullOrWhiteSpace(parte)));

            // For TipoChavePix 1 or 3 the key has its symbols removed; any other key type is sent
            // exactly as stored.
            var chaveCpfCnpj = documentoCobranca.TipoChavePix is 1 or 3;

            var valor = new JsonObject
            {
                { "original", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2) }
            };

            // Each helper adds its key to "valor" only when the document has the matching data, so
            // these keys may be absent.
            AdicionarJuros(valor, documentoCobranca);
            AdicionarMulta(valor, documentoCobranca);
            AdicionarDesconto(valor, documentoCobranca);
            AdicionarAbatimento(valor, documentoCobranca);

            var corpo = new JsonObject
            {
                { "calendario", new JsonObject
                    {
                        { "dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                        { "validadeAposVencimento", documentoCobranca.DiaLimitePagamento }
                    }
                },
                { "devedor", new JsonObject
                    {
                        { (int)sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj", sacado.CnpjCpf.RemovaSimbolos() },
                        { "nome", col(sacado.Nome).MaxLength(200) },
                        { "logradouro", enderecoCompleto.MaxLength(200) },
                        { "cidade", col(sacado.Cidade) },
                        { "uf", col(sacado.Uf) },
                        { "cep", sacado.Cep.RemovaSimbolos() }
                    }
                },
                { "valor", valor },
                { "chave", chaveCpfCnpj ? documentoCobranca.ChavePix.RemovaSimbolos() : documentoCobranca.ChavePix }
            };

            // The payer request is sent only when Demonstrativo has text. HTML tags and line
            // breaks are removed, the text is uppercased, and the 140-character cap is applied
            // last, so the limit counts the cleaned text.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
                corpo.Add("solicitacaoPagador", documentoCobranca.Demonstrativo.RemoverTagHtml()
                    .Replace("\n", " ")
                    .Replace("\r", string.Empty)
                    .RemovaSimbolos()
                    .EmMaiusculo()
                    .MaxLength(140));

            return corpo;
        }

        /// <summary>
        /// Only the first interest message is used. If its instruction is ValorPorDia, modalidade 1
        /// is sent with the amount to 2 decimals; any other instruction sends modalidade 3 with the
        /// percentage to 5 decimals.
        /// </summary>
        private static void AdicionarJuros(JsonObject valor, DocumentoCobranca documentoCobranca)
        {
            var mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            if (mensagem == null)
                return;

            var jurosValor = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>();
            valor.Add("juros", new JsonObject
            {
                { "modalidade", jurosValor ? 1 : 3 },
                { "valorPerc", jurosValor ? mensagem.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2) : mensagem.Percentual.FormatarValorEmFormatoCulturaEnUsComDecimais(5) }
            });
        }

        private static void AdicionarMulta(JsonObject valor, DocumentoCobranca documentoCobranca)
        {
            var mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            if (mensagem == null)
                return;

            // Here modalidade is the instruction code itself. The amount is used only for
            // ValorFixo, and every other code sends the percentage.
            var multaValor = mensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>();
            valor.Add("multa", new JsonObject
            {
                { "modalidade", mensagem.CodigoInstrucao.To<int>() },
                { "valorPerc", multaValor ? mensagem.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2) : mensagem.Percentual.FormatarValorEmFormatoCulturaEnUsComDecimais(5) }
            });
        }

        /// <summary>
        /// Only discount messages aimed at the remittance with a Codigo above 1 count. If the first
        /// of them is the per-calendar-day code, that one alone is sent with that code as
        /// modalidade. Otherwise every qualifying message becomes a fixed-date entry under
        /// modalidade 1.
        /// </summary>
        private static void AdicionarDesconto(JsonObject valor, DocumentoCobranca documentoCobranca)
        {
            var mensagensDeRemessa = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var descontos = documentoCobranca.Mensagens
                .Where(x => mensagensDeRemessa.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto && (decimal)x.Codigo > 1m)
                .ToList();

            if (!descontos.Any())
                return;

            var codigoPorDia = TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>();
            var primeiroDesconto = descontos.First();
            if (primeiroDesconto.CodigoInstrucao.To<int>() == codigoPorDia)
            {
                valor.Add("desconto", new JsonObject
                {
                    { "modalidade", codigoPorDia },
                    { "valorPerc", primeiroDesconto.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2) }
                });
                return;
            }

            var descontosPorData = new JsonArray();
            descontos.ForEach(d => descontosPorData.Add(new JsonObject
            {
                { "data", d.Data.ToString("yyyy-MM-dd") },
                { "valorPerc", d.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2) }
            }));

            valor.Add("desconto", new JsonObject
            {
                { "modalidade", 1 },
                { "descontoDataFixa", descontosPorData }
            });
        }

        private static void AdicionarAbatimento(JsonObject valor, DocumentoCobranca documentoCobranca)
        {
            // A zero or negative rebate adds nothing to the body.
            if (documentoCobranca.ValorAbatimento <= 0m)
                return;

            valor.Add("abatimento", new JsonObject
            {
                { "modalidade", 1 },
                { "valorPerc", documentoCobranca.ValorAbatimento.FormatarValorEmFormatoCulturaEnUsComDecimais(2) }
            });
        }

        /// <summary>
        /// Clearing the token and setting its expiry to MinValue forces a fresh token request, so
        /// the test always contacts the token endpoint. It returns either a success text showing
        /// the token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erro = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erro) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erro;
        }

        protected internal override object Credenciamento() => throw new Exception("API não possuir credecimento!");

        /// <summary>
        /// No conversion is needed, because the results were already written onto the documents
        /// during processing.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService) => RegistroOnlineCobranca;

        /// <summary>
        /// A null input returns null, since the whole chain is skipped. Otherwise the text loses
        /// accents and symbols, is trimmed and is uppercased.
        /// </summary>
        internal static string col(string texto) => texto?.RemoverAcentos().RemovaSimbolos().Trim().EmMaiusculo();
    }
}
