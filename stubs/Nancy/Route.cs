// Stand-in for Nancy (a small module host on HttpListener): one route of a module: method, path and handler; matches a request path and captures its named segments.
using System;
using System.Linq;

namespace Nancy
{
    public class Route
    {
        private readonly string[] _segmentos;

        public Route(string method, string path, Func<dynamic, object> action)
        {
            Method = method;
            Path = path;
            Action = action;
            _segmentos = Separar(path);
        }

        public string Method { get; }
        public string Path { get; }
        public Func<dynamic, object> Action { get; }

        private static string[] Separar(string path) => path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        private static bool EhCaptura(string segmento) => segmento.StartsWith("{") && segmento.EndsWith("}");

        /// <summary>
        /// The number of literal segments matched, or -1 when the path does not match; the
        /// captures are put into parameters.
        /// </summary>
        public int Combinar(string method, string requestPath, DynamicDictionary parameters)
        {
            var segmentos = Separar(requestPath);
            if (!Method.Equals(method, StringComparison.OrdinalIgnoreCase) || segmentos.Length != _segmentos.Length)
                return -1;

            for (var i = 0; i < segmentos.Length; i++)
            {
                if (!EhCaptura(_segmentos[i]) && !_segmentos[i].Equals(segmentos[i], StringComparison.OrdinalIgnoreCase))
                    return -1;
            }

            for (var i = 0; i < segmentos.Length; i++)
            {
                if (EhCaptura(_segmentos[i]))
                    parameters[_segmentos[i].Trim('{', '}')] = Uri.UnescapeDataString(segmentos[i]);
            }
            return _segmentos.Count(s => !EhCaptura(s));
        }
    }
}
