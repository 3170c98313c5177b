// Stand-in for B1SLayer (SAP Business One Service Layer client), over Flurl.Http: one request to a
// Service Layer resource. A body given as a string is sent as it is; any other object as JSON.
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Content;

namespace B1SLayer
{
    public class SLRequest
    {
        private readonly SLConnection _conexao;
        private readonly string _recurso;

        internal SLRequest(SLConnection conexao, string recurso)
        {
            _conexao = conexao;
            _recurso = recurso;
        }

        public Task PostAsync() => EnviarAsync(HttpMethod.Post, null);

        public Task PostAsync(object data) => EnviarAsync(HttpMethod.Post, data);

        public Task PatchAsync(object data) => EnviarAsync(new HttpMethod("PATCH"), data);

        public Task DeleteAsync() => EnviarAsync(HttpMethod.Delete, null);

        /// <summary>
        /// With unwrapCollection, an answer of the form { "value": [...] } gives the collection.
        /// </summary>
        public async Task<T> PostAsync<T>(object data, bool unwrapCollection = true)
        {
            var resposta = await EnviarAsync(HttpMethod.Post, data).ConfigureAwait(false);
            var texto = await resposta.GetStringAsync().ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace(texto))
                return default;

            using var documento = JsonDocument.Parse(texto);
            var raiz = documento.RootElement;

            if (unwrapCollection && raiz.ValueKind == JsonValueKind.Object && raiz.TryGetProperty("value", out var colecao))
                raiz = colecao;

            return JsonSerializer.Deserialize<T>(raiz.GetRawText());
        }

        private async Task<IFlurlResponse> EnviarAsync(HttpMethod metodo, object data)
        {
            for (var tentativa = 1; ; tentativa++)
            {
                try
                {
                    var requisicao = await _conexao.CriarRequisicaoAsync(_recurso).ConfigureAwait(false);
                    return await requisicao.SendAsync(metodo, CriarConteudo(data)).ConfigureAwait(false);
                }
                catch (FlurlHttpException erro) when (tentativa < _conexao.NumberOfAttempts)
                {
                    // An expired session answers 401: log in again before the next attempt.
                    if (erro.StatusCode == 401)
                        _conexao.DescartarSessao();
                }
                catch (FlurlHttpException erro)
                {
                    // An answer without a Service Layer error body leaves the HTTP error as it is.
                    var detalhes = await LerErroDoServidorAsync(erro).ConfigureAwait(false);
                    if (detalhes == null)
                        throw;

                    throw new SLException(detalhes.Message.Value, detalhes, erro);
                }
            }
        }

        /// <summary>
        /// Reads the Service Layer error body; null when the answer holds none.
        /// </summary>
        private static async Task<SLErrorDetails> LerErroDoServidorAsync(FlurlHttpException erro)
        {
            try
            {
                var corpo = await erro.GetResponseStringAsync().ConfigureAwait(false);
                using var documento = JsonDocument.Parse(corpo);
                var erroDoServidor = documento.RootElement.GetProperty("error");
                var mensagem = erroDoServidor.GetProperty("message");
                return new SLErrorDetails
                {
                    Code = erroDoServidor.TryGetProperty("code", out var codigo) ? codigo.ToString() : null,
                    Message = mensagem.ValueKind == JsonValueKind.Object
                        ? new SLErrorMessage { Lang = mensagem.TryGetProperty("lang", out var idioma) ? idioma.GetString() : null, Value = mensagem.GetProperty("value").GetString() }
                        : new SLErrorMessage { Value = mensagem.GetString() }
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static HttpContent CriarConteudo(object data)
        {
            if (data == null)
                return null;

            // Flurl's CapturedStringContent keeps the body readable in its call log (HttpTest).
            var json = data as string ?? JsonSerializer.Serialize(data, data.GetType());
            return new CapturedStringContent(json, "application/json; charset=UTF-8");
        }
    }
}
