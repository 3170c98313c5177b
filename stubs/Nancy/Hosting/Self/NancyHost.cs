// Stand-in for Nancy.Hosting.Self (a small module host on HttpListener): serves the routes of every module of the loaded assemblies on the given addresses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace Nancy.Hosting.Self
{
    public class NancyHost : IDisposable
    {
        private readonly HostConfiguration _configuration;
        private readonly Uri[] _baseUris;
        private readonly INancyEnvironment _environment = new NancyEnvironment();
        private HttpListener _listener;
        private List<(Type Modulo, int Indice, Route Route)> _routes;

        public NancyHost(HostConfiguration configuration, params Uri[] baseUris)
        {
            _configuration = configuration;
            _baseUris = baseUris;
        }

        /// <summary>
        /// Only non-abstract modules with a public parameterless constructor are found and run
        /// here, unlike Nancy, whose bootstrapper builds modules through its container and so can
        /// inject constructor dependencies.
        /// </summary>
        public void Start()
        {
            // Modules are created once to read their routes, and again for each request, as the
            // routes of a module may use its request.
            _routes = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(ObterTipos)
                .Where(t => typeof(NancyModule).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .SelectMany(t => ((NancyModule)Activator.CreateInstance(t)).Routes.Select((r, i) => (t, i, r)))
                .ToList();

            _listener = new HttpListener();
            foreach (var uri in _baseUris)
                _listener.Prefixes.Add(uri.ToString().TrimEnd('/') + "/");
            _listener.Start();
            new Thread(Escutar) { IsBackground = true }.Start();
        }

        private static IEnumerable<Type> ObterTipos(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private void Escutar()
        {
            while (_listener != null && _listener.IsListening)
            {
                try
                {
                    var contexto = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Atender(contexto));
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
            }
        }

        private void Atender(HttpListenerContext contextoHttp)
        {
            try
            {
                var response = Processar(contextoHttp.Request);
                contextoHttp.Response.StatusCode = (int)response.StatusCode;
                contextoHttp.Response.ContentType = response.ContentType;
                foreach (var header in response.Headers)
                    contextoHttp.Response.Headers[header.Key] = header.Value;
                using (var corpo = new MemoryStream())
                {
                    response.Contents(corpo);
                    contextoHttp.Response.ContentLength64 = corpo.Length;
                    corpo.Position = 0;
                    corpo.CopyTo(contextoHttp.Response.OutputStream);
                }
            }
            catch (Exception e)
            {
                _configuration.UnhandledExceptionCallback?.Invoke(e);
                contextoHttp.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
            finally
            {
                contextoHttp.Response.Close();
            }
        }

        private Response Processar(HttpListenerRequest requisicao)
        {
            var basePath = _baseUris.Select(u => u.AbsolutePath.TrimEnd('/'))
                .FirstOrDefault(p => requisicao.Url.AbsolutePath.StartsWith(p, StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            var path = requisicao.Url.AbsolutePath.Substring(basePath.Length);

            // The route with the most literal segments wins; among equals, the first declared.
            var parametros = new DynamicDictionary();
            var escolhida = _routes
                .Select(r => (r.Modulo, r.Indice, Pontos: r.Route.Combinar(requisicao.HttpMethod, path, new DynamicDictionary())))
                .Where(r => r.Pontos >= 0)
                .OrderByDescending(r => r.Pontos)
                .FirstOrDefault();
            if (escolhida.Modulo == null)
                return new Response { StatusCode = HttpStatusCode.NotFound };

            var query = new DynamicDictionary();
            foreach (var chave in requisicao.QueryString.AllKeys.Where(k => k != null))
                query[chave] = requisicao.QueryString[chave];
            var corpo = new MemoryStream();
            requisicao.InputStream.CopyTo(corpo);
            corpo.Position = 0;
            var url = new Url
            {
                Scheme = requisicao.Url.Scheme,
                HostName = requisicao.Url.Host,
                Port = requisicao.Url.Port,
                Path = path,
                Query = requisicao.Url.Query
            };
            var contexto = new NancyContext
            {
                Request = new Request(requisicao.HttpMethod, url, corpo,
                    requisicao.Headers.AllKeys.ToDictionary(k => k, k => requisicao.Headers[k], StringComparer.OrdinalIgnoreCase), query),
                Environment = _environment
            };

            var modulo = (NancyModule)Activator.CreateInstance(escolhida.Modulo);
            modulo.Context = contexto;
            var route = modulo.Routes[escolhida.Indice];
            route.Combinar(requisicao.HttpMethod, path, parametros);

            contexto.Response = modulo.Before.Invoke(contexto) ?? ParaResponse(route.Action(parametros));
            modulo.After.Invoke(contexto);
            return contexto.Response;
        }

        private Response ParaResponse(object resultado)
        {
            switch (resultado)
            {
                case Response response:
                    return response;
                case HttpStatusCode statusCode:
                    return statusCode;
                case int statusCode:
                    return statusCode;
                case string texto:
                    return texto;
                // Any other result is always serialized as JSON here, with no content negotiation,
                // unlike Nancy, which picks a response processor from the request's Accept header.
                default:
                    return new Responses.JsonResponse(resultado, new Responses.DefaultJsonSerializer(_environment), _environment);
            }
        }

        public void Stop()
        {
            var listener = _listener;
            _listener = null;
            listener?.Stop();
            listener?.Close();
        }

        public void Dispose() => Stop();
    }
}
