/*
 * Registers and queries Pix charges for a batch of billing documents, writing each document's
 * status, JSON payloads, errors and, on payment, a settlement occurrence back onto it.
 * ProcessarNoWebService first makes sure a token is available, then runs a per-document loop
 * chosen by ProcessoWebService. Each request passes through ExecutarComRenovacaoDeToken, which
 * copies settings from RegistroOnlineCobranca into the shared communicator and retries once after
 * a 401. The token and its expiry live on RegistroOnlineCobranca, so they carry over between
 * documents until they expire. Fetching a token repoints the communicator's WsBaseUri, so Executar
 * resets it before every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixCobV20
{
    public class RemessaRegistroPixCobBradescoV20 : BaseRegistroOnlineCobranca
    {
        public RemessaRegistroPixCobBradescoV20()
        {
            ComunicadorWebService = new PixV20.RegistroOnlinePixBradescoComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixCobBradescoApiV20();
        }

        protected internal override object ProcessarNoWebService()
        {
            // Documents are updated in place, and the same list is returned as the result.
            var documentos = this.RegistroOnlineCobranca.DocumentosDeCobranca;

            // Token é parâmetro de todo o lote, então renova antes de montar qualquer request
            string erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
            {
                // When the token fails, every document gets the same error and no charge request
                // is sent; StatusRegistro is left as it was.
                documentos.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return documentos;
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

        private void RegistrarPix(List<DocumentoCobranca> documentos)
        {
            foreach (var documento in documentos)
            {
                var corpo = ObterCorpoCobranca(documento);
                // The payload is saved before sending, so it is kept even when the call fails.
                documento.JsonEnviadoNaApi = corpo.ToString();
                var resultado = ExecutarComRenovacaoDeToken(Method.PUT, corpo, $"cob/{documento.TxIdPix}");
                documento.JsonRetornoApi = resultado.Content;

                // A failed registration marks the document Rejeitado and moves on to the next one,
                // so one failure does not stop the batch.
                if (!resultado.IsSuccessful)
                {
                    documento.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documento.ErrosRegistro.AddRange(ObterErros(resultado));
                    continue;
                }

                var retorno = new JsonDeserializer().Deserialize<PixV20.Retornos.RetornoSucessoPixBradescoV20>(resultado);
                documento.StatusRegistro = ObterStatusRetornoPix(retorno.Status);
                // The QR code text and location only overwrite existing values when the response
                // brings them.
                if (!string.IsNullOrEmpty(retorno.PixCopiaECola)) documento.QrCodePix = retorno.PixCopiaECola;
                if (!string.IsNullOrEmpty(retorno.Location)) documento.LinkUrlPix = retorno.Location;
            }
        }

        private void ConsultarPix(List<DocumentoCobranca> documentos)
        {
            foreach (var documento in documentos)
            {
                var resultado = ExecutarComRenovacaoDeToken(Method.GET, null, $"cob/{documento.TxIdPix}");
                documento.JsonRetornoApi = resultado.Content;

                if (!resultado.IsSuccessful)
                {
                    // A failed query sets NaoAlterar rather than Rejeitado, so a lookup error is
                    // not recorded as a rejection.
                    documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    documento.ErrosRegistro.AddRange(ObterErros(resultado));
                    continue;
                }

                var retorno = new JsonDeserializer().Deserialize<PixV20.Retornos.RetornoSucessoPixBradescoV20>(resultado);
                documento.StatusRegistro = ObterStatusRetornoPix(retorno.Status);
                // A cancelled charge also records its raw status, e.g. "PIX: REMOVIDA_PELO_PSP".
                if (documento.StatusRegistro == StatusDeBoletoEnum.Cancelado) documento.ErrosRegistro.Add($"PIX: {retorno.Status}");
                // Only a CONCLUIDA charge, mapped to Baixado, fills in the payment occurrence.
                if (documento.StatusRegistro != StatusDeBoletoEnum.Baixado) continue;

                // Only the first received payment is used; with none, both dates become null and
                // both values 0.
                var pixRecebido = retorno.Pix?.FirstOrDefault();
                var ocorrencia = documento.OcorrenciaCobranca;
                ocorrencia.Banco = this.RegistroOnlineCobranca.BancoCodigo;
                ocorrencia.Pagamento = true;
                // Credit date and occurrence date both take the payment date, formatted as
                // dd/MM/yyyy.
                ocorrencia.DataCredito = pixRecebido?.DataPagamento.ToString("dd/MM/yyyy");
                ocorrencia.DataOcorrencia = pixRecebido?.DataPagamento.ToString("dd/MM/yyyy");
                ocorrencia.OcorrenciaCodigo = "00";
                ocorrencia.ValorPago = pixRecebido?.Valor ?? 0;
                ocorrencia.ValorCredito = pixRecebido?.Valor ?? 0;
                ocorrencia.ModalidadeId = (int)documento.ModalidadeDeBoleto;
                ocorrencia.NossoNumero = documento.NossoNumero;
                ocorrencia.NumeroControle = documento.NumeroControle;
                ocorrencia.NumeroDocumento = documento.NumeroDocumento;
                ocorrencia.LinkUrlPix = documento.LinkUrlPix;
                ocorrencia.QrCodePix = documento.QrCodePix;
                ocorrencia.TxIdPix = documento.TxIdPix;
                ocorrencia.HistoricoDiario = $"Liquidação PIX {documento.TxIdPix}";
            }
        }

        private static StatusDeBoletoEnum ObterStatusRetornoPix(string status)
        {
            // Statuses not listed, including null, map to NaoAlterar.
            switch (status)
            {
                case "ATIVA": return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA": return StatusDeBoletoEnum.Baixado;
                case "REMOVIDA_PELO_USUARIO_RECEBEDOR":
                case "REMOVIDA_PELO_PSP": return StatusDeBoletoEnum.Cancelado;
                default: return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        private static List<string> ObterErros(IRestResponse resposta)
        {
            var codigo = resposta.StatusCode.To<int>().ToString();
            var conteudo = resposta.Content?.Trim();
            // An empty or non-JSON body gives one message of the form "code - text": with an empty
            // body the transport ErrorMessage is used, otherwise the raw body, e.g. "502 -
            // <html>…".
            if (string.IsNullOrEmpty(conteudo) || !conteudo.StartsWith("{"))
                return new List<string> { $"{codigo} - { (string.IsNullOrEmpty(conteudo) ? resposta.ErrorMessage : conteudo) }" };

            // A JSON body is read as the error model, which builds the list itself using the HTTP
            // code.
            var retornoErro = new JsonDeserializer().Deserialize<PixV20.Retornos.RetornoErroPixBradescoV20>(resposta);
            return retornoErro.ObterErros(codigo);
        }

        //Token expirado renova UmA vez e repete a chamada 
        private IRestResponse ExecutarComRenovacaoDeToken(Method metodo, JsonObject corpo, string complementoUrl)
        {
            var resultado = Executar(metodo, corpo, complementoUrl);
            // Any status other than 401 is returned unchanged, including other failures.
            if (resultado.StatusCode != System.Net.HttpStatusCode.Unauthorized) return resultado;

            // Clearing the token forces a new fetch even if ValidadeToken is still in the future.
            this.RegistroOnlineCobranca.Token = string.Empty;
            // If renewal fails, the original 401 response is returned; a second 401 after the
            // retry is also returned as is, so there is at most one retry.
            if (!string.IsNullOrEmpty(ObterEPreencherTokenSeNecessario())) return resultado;
            return Executar(metodo, corpo, complementoUrl);
        }

        private IRestResponse Executar(Method metodo, JsonObject corpo, string complementoUrl)
        {
            // Every setting is copied again on each call because ObterEPreencherTokenSeNecessario
            // repoints WsBaseUri to the token address.
            ComunicadorWebService.Token = this.RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            return (IRestResponse)ComunicadorWebService.ExecutarRequisicao(metodo, corpo, complementoUrl);
        }

        //Gera o token se não tiver ou se estiver expirado
        private string ObterEPreencherTokenSeNecessario()
        {
            // The stored token is reused while it is non-empty and its expiry is still ahead of
            // the current time.
            if (!string.IsNullOrEmpty(this.RegistroOnlineCobranca.Token) && this.RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.Certificado = (X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            var retornoToken = ComunicadorWebService.ObterToken();
            // Any result other than the token type is treated as error text and returned to the
            // caller.
            var tokenRetorno = retornoToken as ApiV22.TokenBradescoApiV10;
            if (tokenRetorno == null) return retornoToken.ToString();

            // Stored as "<type> <token>", e.g. "Bearer abc", with an expiry of now plus
            // expires_in, e.g. 3600 gives one hour.
            this.RegistroOnlineCobranca.Token = $"{tokenRetorno.token_type} {tokenRetorno.access_token}";
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenRetorno.expires_in);
            return null;
        }

        private JsonObject ObterCorpoCobranca(DocumentoCobranca documentoCobranca)
        {
            // For key types 1 and 3 the key is sent with symbols removed; every other type sends
            // it exactly as stored.
            var chaveSemMask = documentoCobranca.TipoChavePix == 1 || documentoCobranca.TipoChavePix == 3;

            var corpoCobranca = new JsonObject
            {
                { "calendario", new JsonObject { { "expiracao", ObterExpiracao() } } },
                { "valor", new JsonObject { { "original", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2) } } },
                { "chave", chaveSemMask ? documentoCobranca.ChavePix.RemovaSimbolos() : documentoCobranca.ChavePix }
            };

            var sacado = documentoCobranca.Sacado;
            // The devedor block is only added when a CPF or CNPJ is present.
            if (!string.IsNullOrWhiteSpace(sacado.CnpjCpf))
            {
                corpoCobranca.Add("devedor", new JsonObject
                {
                    { (int)sacado.TipoDeInscricao == 0 ? "cpf" : "cnpj", sacado.CnpjCpf.RemovaSimbolos() },
                    { "nome", sacado.Nome?.RemoverAcentos().RemovaSimbolos().Trim().EmMaiusculo().MaxLength(200) }
                });
            }

            // Line breaks in the statement become spaces, and the result is capped at 140
            // characters.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo)) corpoCobranca.Add("solicitacaoPagador", documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n", " ").Replace("\r", string.Empty).RemovaSimbolos().EmMaiusculo().MaxLength(140));
            return corpoCobranca;
        }

        private int ObterExpiracao()
        {
            // The parameter is matched by name without regard to case.
            var expiracao = this.RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome?.ToUpper() == "EXPIRACAO EM SEGUNDOS")?.Valor;
            // A missing, unparsable, zero or negative value falls back to 86400 seconds (one day).
            return int.TryParse(expiracao?.SomenteNumeros(), out var segundos) && segundos > 0 ? segundos : 86400;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // Clearing the token and setting its expiry to MinValue forces a fresh token request,
            // so the test really reaches the token endpoint.
            this.RegistroOnlineCobranca.Token = string.Empty;
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erro = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erro) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{this.RegistroOnlineCobranca.Token}]" : erro;
        }

        protected internal override object Credenciamento() => throw new Exception("API não possuir credecimento!");

        /// <summary>
        /// Documents were already updated in place, so the registration object itself is the answer
        /// and the response argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService) => this.RegistroOnlineCobranca;
    }
}
