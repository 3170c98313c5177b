/*
 * Logs a user into the SAP Business One Service Layer through B1SLayer and returns a
 * SessionContext. Login turns the request into a connection string, gets an SLConnection from
 * IServiceLayerApi, and posts the Login call with up to three attempts. It copies the session id,
 * version and timeout into the request's own UsuarioESenha. It then works out the SAP user code,
 * calling the current-user service only for domain-qualified names, and wraps the updated
 * credentials in the session.
 */
using B1SLayer;
using TortaRia.Web.API.Inicializacao.Integridade;
using MeldeVel.Dominio.ContextoDaAplicacao;
using System.Text.Json.Nodes;

namespace TortaRia.Web.API.Inicializacao.ServiceLayers
{
    public class LoginDeApi : ILoginApi
    {
        /// <summary>
        /// Total number of login posts, counting the first one, before the login gives up.
        /// </summary>
        private const int MaximoTentativaLogin = 3;
        private const string SeparadorDeDominioAd = "\\";
        private const string RotaDoUsuarioAtual = "UsersService_GetCurrentUser";
        private const string CampoDoCodigoDoUsuario = "UserCode";
        private readonly IServiceLayerApi _serviceLayerApi;

        public LoginDeApi(IServiceLayerApi serviceLayerApi)
        {
            _serviceLayerApi = serviceLayerApi;
        }
        public SessionContext Login(LoginRequest loginRequest)
        {
            var ConnectionString = loginRequest.ConvertToDbConnection();
            var serviceLayer = _serviceLayerApi.ObterServiceLayer(ConnectionString);
            var loginReponse = ObterEValidaLoginUsuario(loginRequest, serviceLayer);
            // When the post returns no body, each value falls back to the login response held by
            // the SLConnection.
            loginRequest.UsuarioESenha.SessionId = loginReponse?.SessionId ?? serviceLayer.LoginResponse.SessionId;
            loginRequest.UsuarioESenha.Version = loginReponse?.Version ?? serviceLayer.LoginResponse.Version;
            loginRequest.UsuarioESenha.SessionTimeout = loginReponse?.SessionTimeout ?? serviceLayer.LoginResponse.SessionTimeout;
            // Runs after the session fields are filled in, and changes the same UsuarioESenha
            // object the caller passed in.
            loginRequest.UsuarioESenha.CodigoDoUsuarioSap = ObterCodigoDoUsuarioSap(loginRequest.UsuarioESenha, ConnectionString);

            var session = new SessionContext()
            {
                UsuarioESenha = loginRequest.UsuarioESenha,
            };
            return session;
        }

        private LoginResposta ObterEValidaLoginUsuario(LoginRequest loginRequest, SLConnection serviceLayer)
        {
            var tentativas = 0;
            Exception exception;
            // Every failure, whatever its cause, raises the counter and is replaced by a generic
            // invalid-credentials error; the original exception is dropped. With a limit of 3,
            // attempts run at tentativas 0, 1 and 2, and the third failure leaves the loop and
            // throws.
            do
            {
                try
                {
                    var request = serviceLayer.Request("Login");
                    var credentials = CriarCorpoDoLogin(serviceLayer, loginRequest.UsuarioESenha);
                    var task = request.PostAsync<LoginResposta>(credentials, true);
                    // Blocks on the async post; a fault surfaces as AggregateException and is
                    // caught by the same handler.
                    task.Wait();
                    return task.Result;
                }
                catch (Exception)
                {
                    tentativas++;
                    exception = new Exception("Erro no login: usuário ou senha inválida.");
                }
            } while (tentativas < MaximoTentativaLogin);

            if (exception != null)
            {
                throw exception;
            }

            return null!;
        }

        private static JsonObject CriarCorpoDoLogin(SLConnection serviceLayer, UsuarioESenha usuarioESenha)
        {
            // CompanyDB is taken from the connection, not the request, so the body always targets
            // the company the Service Layer was built for.
            return new JsonObject
                {
                    { "CompanyDB", serviceLayer.CompanyDB },
                    { "UserName",  usuarioESenha.UserName },
                    { "Password",  usuarioESenha.Password}
                };
        }

        private string ObterCodigoDoUsuarioSap(UsuarioESenha usuarioESenha, IDbConnectionStringApi connectionStringApi)
        {
            // A plain SAP username is its own user code, so no extra Service Layer call is made.
            if (!EhUsuarioAd(usuarioESenha.UserName))
            {
                return usuarioESenha.UserName;
            }

            // A separate connection is opened for the user and logged out in finally, even when
            // the lookup throws.
            var serviceLayerDoUsuario = _serviceLayerApi.CriarServiceLayerDoUsuario(connectionStringApi);
            try
            {
                return ObterCodigoDoUsuarioAtual(serviceLayerDoUsuario, usuarioESenha);
            }
            finally
            {
                serviceLayerDoUsuario.LogoutAsync().Wait();
            }
        }

        private static bool EhUsuarioAd(string nomeDoUsuario)
        {
            // Null or blank names are never treated as domain logins.
            return !string.IsNullOrWhiteSpace(nomeDoUsuario) && nomeDoUsuario.Contains(SeparadorDeDominioAd);
        }

        private static string ObterCodigoDoUsuarioAtual(SLConnection serviceLayerDoUsuario, UsuarioESenha usuarioESenha)
        {
            var request = serviceLayerDoUsuario.Request(RotaDoUsuarioAtual);
            // The current-user route gets the same CompanyDB, UserName and Password body that
            // Login sends.
            var parametros = CriarCorpoDoLogin(serviceLayerDoUsuario, usuarioESenha);
            var task = request.PostAsync<JsonObject>(parametros, true);
            task.Wait();

            // A null response, a missing UserCode or a blank value all lead to the exception
            // below, which names the AD user.
            var codigoDoUsuario = task.Result?[CampoDoCodigoDoUsuario]?.GetValue<string>();
            if (string.IsNullOrWhiteSpace(codigoDoUsuario))
            {
                throw new Exception($"Não foi possível obter o usuário do SAP vinculado ao usuário AD [{usuarioESenha.UserName}].");
            }

            return codigoDoUsuario;
        }
    }
}
