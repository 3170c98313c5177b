// Stand-in for Nancy (a small module host on HttpListener): the address of a request.
namespace Nancy
{
    public class Url
    {
        public string Scheme { get; set; }
        public string HostName { get; set; }
        public int? Port { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }

        public override string ToString()
        {
            return $"{Scheme}://{HostName}{(Port.HasValue ? ":" + Port : string.Empty)}{Path}{Query}";
        }

        public static implicit operator string(Url url)
        {
            return url?.ToString();
        }
    }
}
