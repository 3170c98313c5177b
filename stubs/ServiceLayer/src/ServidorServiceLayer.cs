// Stand-in for the SAP Business One Service Layer (SAP's own server, the host's sign-in), which cannot
// be had here. It listens on this machine, at the address that a registry entry's ServiceLayer setting
// gives, and answers only the sign-in that 010's login sends:
// - POST Login {CompanyDB, UserName, Password}: a session (SessionId, Version, SessionTimeout, and the
//   B1SESSION cookie) when the company database is a schema of the database stand-in and its OUSR holds
//   the user (USER_CODE; a name with a domain, DOMAIN\user, as U_NAME), else SAP's error answer. The
//   password is not checked: SAP's stored hashes cannot be checked here;
// - POST Logout: ends the session of the B1SESSION cookie;
// - POST UsersService_GetCurrentUser: the session's user code (UserCode) and name (UserName) from OUSR.
// Anything else answers SAP's error answer (404).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Sap.Data.Hana;

namespace ServiceLayer
{
    public sealed class ServidorServiceLayer : IDisposable
    {
        private const string Versao = "1000190";
        private const int MinutosDaSessao = 30;

        private readonly HttpListener _ouvinte = new HttpListener();
        private readonly ConcurrentDictionary<string, string[]> _sessoes = new ConcurrentDictionary<string, string[]>();
        private readonly string _conexao;

        /// <summary>
        /// Starts answering at the given prefix, e.g. "http://127.0.0.1:50000/b1s/v1/", over the database
        /// stand-in that the HANA-form connection string names (the one .ci/pg-start prints).
        /// </summary>
        public ServidorServiceLayer(string prefixo, string conexaoHana)
        {
            _conexao = conexaoHana;
            _ouvinte.Prefixes.Add(prefixo);
            _ouvinte.Start();
            Task.Run(Atender);
        }

        private async Task Atender()
        {
            while (_ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await _ouvinte.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!_ouvinte.IsListening)
                {
                    return;
                }

                var (status, resposta) = Responder(contexto.Request, contexto.Response);
                var corpo = resposta == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(resposta));
                contexto.Response.StatusCode = (int)status;
                contexto.Response.ContentType = "application/json; charset=utf-8";
                contexto.Response.ContentLength64 = corpo.Length;
                await contexto.Response.OutputStream.WriteAsync(corpo, 0, corpo.Length).ConfigureAwait(false);
                contexto.Response.Close();
            }
        }

        private (HttpStatusCode, object) Responder(HttpListenerRequest pedido, HttpListenerResponse resposta)
        {
            var recurso = pedido.Url.AbsolutePath.TrimEnd('/');
            recurso = recurso.Substring(recurso.LastIndexOf('/') + 1);
            var sessaoId = pedido.Cookies["B1SESSION"]?.Value ?? string.Empty;
            try
            {
                switch (pedido.HttpMethod + " " + recurso)
                {
                    case "POST Login":
                        return Entrar(pedido, resposta);
                    case "POST Logout":
                        _sessoes.TryRemove(sessaoId, out _);
                        return (HttpStatusCode.NoContent, null);
                    case "POST UsersService_GetCurrentUser":
                        return _sessoes.TryGetValue(sessaoId, out var usuario)
                            ? (HttpStatusCode.OK, new { UserCode = usuario[0], UserName = usuario[1] })
                            : Erro(HttpStatusCode.Unauthorized, "Invalid session or session already timeout.");
                    default:
                        return Erro(HttpStatusCode.NotFound, $"Resource not found: {pedido.HttpMethod} {recurso}");
                }
            }
            catch (Exception erro)
            {
                return Erro(HttpStatusCode.BadRequest, erro.Message);
            }
        }

        private (HttpStatusCode, object) Entrar(HttpListenerRequest pedido, HttpListenerResponse resposta)
        {
            string empresa, nome;
            using (var leitor = new System.IO.StreamReader(pedido.InputStream, Encoding.UTF8))
            using (var corpo = JsonDocument.Parse(leitor.ReadToEnd()))
            {
                empresa = corpo.RootElement.GetProperty("CompanyDB").GetString();
                nome = corpo.RootElement.GetProperty("UserName").GetString();
            }

            var usuario = ObterUsuario(empresa, nome);
            if (usuario == null)
                return Erro(HttpStatusCode.Unauthorized, $"Login failed: no user [{nome}] in company database [{empresa}].");

            var sessaoId = Guid.NewGuid().ToString();
            _sessoes[sessaoId] = usuario;
            resposta.Cookies.Add(new Cookie("B1SESSION", sessaoId));
            return (HttpStatusCode.OK, new { SessionId = sessaoId, Version = Versao, SessionTimeout = MinutosDaSessao });
        }

        /// <summary>
        /// USER_CODE and U_NAME of the company's OUSR row that signs in with that name; null when the
        /// company database is no schema of the database stand-in or its OUSR has no such user.
        /// </summary>
        private string[] ObterUsuario(string empresa, string nome)
        {
            using (var conexao = new HanaConnection(_conexao))
            {
                conexao.Open();
                using (var comando = conexao.CreateCommand())
                {
                    comando.CommandText = "SELECT COUNT(*) FROM SCHEMAS WHERE SCHEMA_NAME = ?";
                    comando.Parameters.Add(new HanaParameter { Value = empresa ?? string.Empty });
                    if (Convert.ToInt32(comando.ExecuteScalar()) == 0)
                        return null;
                }

                conexao.ChangeDatabase(empresa);
                using (var comando = conexao.CreateCommand())
                {
                    var coluna = (nome ?? string.Empty).Contains("\\") ? "U_NAME" : "USER_CODE";
                    comando.CommandText = $"SELECT \"USER_CODE\", \"U_NAME\" FROM \"OUSR\" WHERE \"{coluna}\" = ?";
                    comando.Parameters.Add(new HanaParameter { Value = nome ?? string.Empty });
                    using (var leitor = comando.ExecuteReader())
                        return leitor.Read() ? new[] { leitor.GetString(0), leitor.IsDBNull(1) ? null : leitor.GetString(1) } : null;
                }
            }
        }

        // SAP's error answer; its code here is the HTTP status.
        private static (HttpStatusCode, object) Erro(HttpStatusCode status, string mensagem) =>
            (status, new { error = new { code = (int)status, message = new { lang = "en-us", value = mensagem } } });

        public void Dispose()
        {
            _ouvinte.Stop();
            _ouvinte.Close();
        }
    }
}
