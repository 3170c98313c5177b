// Stand-in for Nancy (a small module host on HttpListener): writes a model to a response body.
using System.IO;

namespace Nancy
{
    public interface ISerializer
    {
        void Serialize<TModel>(string contentType, TModel model, Stream outputStream);
    }
}
