// Stand-in for Nancy (a small module host on HttpListener): binds the JSON body of the request to a model.
using System.IO;
using Newtonsoft.Json;

namespace Nancy.ModelBinding
{
    public static class ModuleExtensions
    {
        public static TModel Bind<TModel>(this NancyModule module)
        {
            module.Request.Body.Position = 0;
            var corpo = new StreamReader(module.Request.Body).ReadToEnd();
            return JsonConvert.DeserializeObject<TModel>(corpo);
        }
    }
}
