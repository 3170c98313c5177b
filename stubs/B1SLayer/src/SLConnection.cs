// Stand-in for B1SLayer (SAP Business One Service Layer client), over Flurl.Http: a connection to
// one company database that logs in on its first request and sends the session cookie with each one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;

namespace B1SLayer
{
    public class SLConnection
    {
        private readonly Func<string, string> _loginPersonalizado;
        private Dictionary<string, string> _cookies;
        private DateTime _ultimoLogin;

        public SLConnection(string serviceLayerRoot, string companyDB, string userName, string userPassword)
        {
            ServiceLayerRoot = serviceLayerRoot;
            CompanyDB = companyDB;
            UserName = userName;
            UserPassword = userPassword;
            // The B1SLayer constructor with company, user and password takes a number of attempts
            // that defaults to 3. This stub takes no such argument and fixes NumberOfAttempts at
            // 1.
            NumberOfAttempts = 1;
        }

        /// <summary>
        /// The login function receives the Service Layer root and returns the session cookies
        /// ("B1SESSION=...;ROUTEID=..."), in place of a login request.
        /// </summary>
        public SLConnection(string serviceLayerRoot, Func<string, string> customLogin, int sessionTimeout, int numberOfAttempts)
        {
            ServiceLayerRoot = serviceLayerRoot;
            _loginPersonalizado = customLogin;
            NumberOfAttempts = Math.Max(1, numberOfAttempts);
            LoginResponse = new SLLoginResponse { SessionTimeout = sessionTimeout };
        }

        public string ServiceLayerRoot { get; }

        public string CompanyDB { get; }

        public string UserName { get; }

        public string UserPassword { get; }

        public int NumberOfAttempts { get; }

        public SLLoginResponse LoginResponse { get; private set; }

        public SLRequest Request(string resource) => new SLRequest(this, resource);

        public async Task LogoutAsync()
        {
            if (_cookies == null)
                return;

            await Url.Combine(ServiceLayerRoot, "Logout").WithCookies(_cookies).PostAsync().ConfigureAwait(false);
            _cookies = null;
        }

        internal async Task<IFlurlRequest> CriarRequisicaoAsync(string resource)
        {
            if (SessaoExpirada())
                await LoginAsync().ConfigureAwait(false);

            return Url.Combine(ServiceLayerRoot, resource).WithCookies(_cookies);
        }

        internal void DescartarSessao() => _cookies = null;

        private bool SessaoExpirada()
        {
            if (_cookies == null)
                return true;

            var minutos = LoginResponse?.SessionTimeout ?? 0;
            return minutos > 0 && DateTime.Now - _ultimoLogin >= TimeSpan.FromMinutes(minutos);
        }

        private async Task LoginAsync()
        {
            if (_loginPersonalizado != null)
            {
                _cookies = LerCookies(_loginPersonalizado(ServiceLayerRoot));
                LoginResponse.SessionId = _cookies.TryGetValue("B1SESSION", out var sessao) ? sessao : null;
                _ultimoLogin = DateTime.Now;
                return;
            }

            var resposta = await Url.Combine(ServiceLayerRoot, "Login")
                .PostJsonAsync(new { CompanyDB, UserName, Password = UserPassword })
                .ConfigureAwait(false);

            LoginResponse = await resposta.GetJsonAsync<SLLoginResponse>().ConfigureAwait(false) ?? new SLLoginResponse();
            _cookies = resposta.Cookies.ToDictionary(c => c.Name, c => c.Value);

            if (!_cookies.ContainsKey("B1SESSION") && LoginResponse.SessionId != null)
                _cookies["B1SESSION"] = LoginResponse.SessionId;

            _ultimoLogin = DateTime.Now;
        }

        private static Dictionary<string, string> LerCookies(string cabecalho)
        {
            var cookies = new Dictionary<string, string>();

            foreach (var parte in (cabecalho ?? "").Split(';'))
            {
                var indice = parte.IndexOf('=');
                if (indice <= 0)
                    continue;

                var nome = parte.Substring(0, indice).Trim();
                if (!nome.Equals("path", StringComparison.OrdinalIgnoreCase))
                    cookies[nome] = parte.Substring(indice + 1).Trim();
            }

            return cookies;
        }
    }
}
