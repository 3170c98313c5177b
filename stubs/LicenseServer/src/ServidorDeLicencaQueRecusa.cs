// Stand-in for the product's licence server, which cannot be had here. It listens on this machine
// (LICENSE_SERVER_URL points LicenseControlLib at it) and refuses every request as the server does
// for an unknown licence: HTTP 403 with error L001. No request, key or date makes it accept.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace LicenseServer
{
    public sealed class ServidorDeLicencaQueRecusa : IDisposable
    {
        private const string Recusa = "{\"message\":\"Licença não encontrada\",\"error_code\":\"L001\"}";

        private readonly HttpListener _ouvinte = new HttpListener();

        /// <summary>
        /// Starts answering at the given prefix, e.g. "http://localhost:5099/".
        /// </summary>
        public ServidorDeLicencaQueRecusa(string prefixo)
        {
            Url = prefixo;
            _ouvinte.Prefixes.Add(prefixo);
            _ouvinte.Start();
            Task.Run(Atender);
        }

        public string Url { get; }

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

                var corpo = Encoding.UTF8.GetBytes(Recusa);
                contexto.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                contexto.Response.ContentType = "application/json; charset=utf-8";
                contexto.Response.ContentLength64 = corpo.Length;
                await contexto.Response.OutputStream.WriteAsync(corpo, 0, corpo.Length).ConfigureAwait(false);
                contexto.Response.Close();
            }
        }

        public void Dispose()
        {
            _ouvinte.Stop();
            _ouvinte.Close();
        }
    }
}
