// Stand-in for Nancy (a small module host on HttpListener): an answer whose body is a file.
using System.IO;

namespace Nancy.Responses
{
    public class GenericFileResponse : Response
    {
        public GenericFileResponse(string filePath, NancyContext context)
        {
            Filename = Path.GetFileName(filePath);
            ContentType = Path.GetExtension(filePath).ToLowerInvariant() == ".pdf" ? "application/pdf" : "application/octet-stream";
            Contents = stream =>
            {
                using (var arquivo = File.OpenRead(filePath))
                    arquivo.CopyTo(stream);
            };
        }

        public string Filename { get; }
    }
}
