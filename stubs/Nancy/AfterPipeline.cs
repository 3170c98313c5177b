// Stand-in for Nancy (a small module host on HttpListener): the hooks run on the answer of a route.
using System;
using System.Collections.Generic;

namespace Nancy
{
    public class AfterPipeline
    {
        private readonly List<Action<NancyContext>> _itens = new List<Action<NancyContext>>();

        public void AddItemToEndOfPipeline(Action<NancyContext> item) => _itens.Add(item);

        public void Invoke(NancyContext context) => _itens.ForEach(item => item(context));
    }
}
