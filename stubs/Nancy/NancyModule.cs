// Stand-in for Nancy (a small module host on HttpListener): a module: a base path, its routes and the hooks around them.
using System;
using System.Collections.Generic;

namespace Nancy
{
    public abstract class NancyModule
    {
        private readonly List<Route> _routes = new List<Route>();

        protected NancyModule() : this(string.Empty)
        {
        }

        protected NancyModule(string modulePath)
        {
            ModulePath = "/" + (modulePath ?? string.Empty).Trim('/');
            Response = new DefaultResponseFormatter(this);
        }

        public string ModulePath { get; }
        public IReadOnlyList<Route> Routes => _routes;
        public NancyContext Context { get; set; }
        public Request Request => Context?.Request;
        public IResponseFormatter Response { get; }
        public BeforePipeline Before { get; } = new BeforePipeline();
        public AfterPipeline After { get; } = new AfterPipeline();

        private void Adicionar(string method, string path, Func<dynamic, object> action)
        {
            _routes.Add(new Route(method, ModulePath.TrimEnd('/') + "/" + path.Trim('/'), action));
        }

        /// <summary>
        /// Takes no route condition or name in this stub, unlike Nancy's Get, which accepts both as
        /// optional arguments.
        /// </summary>
        public void Get<T>(string path, Func<dynamic, T> action) => Adicionar("GET", path, p => action((object)p));

        public void Post<T>(string path, Func<dynamic, T> action) => Adicionar("POST", path, p => action((object)p));

        public void Patch<T>(string path, Func<dynamic, T> action) => Adicionar("PATCH", path, p => action((object)p));
    }
}
