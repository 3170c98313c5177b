// Stand-in for Nancy (a small module host on HttpListener): the hooks run before a route; the first one that answers ends the request.
using System;
using System.Collections.Generic;

namespace Nancy
{
    public class BeforePipeline
    {
        private readonly List<Func<NancyContext, Response>> _itens = new List<Func<NancyContext, Response>>();

        public void AddItemToStartOfPipeline(Func<NancyContext, Response> item) => _itens.Insert(0, item);

        public void AddItemToEndOfPipeline(Func<NancyContext, Response> item) => _itens.Add(item);

        public Response Invoke(NancyContext context)
        {
            foreach (var item in _itens)
            {
                var response = item(context);
                if (response != null)
                    return response;
            }
            return null;
        }
    }
}
