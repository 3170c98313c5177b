// Stand-in for Nancy.Hosting.Self (a small module host on HttpListener): the URL reservation settings; HttpListener here needs none, so they are kept and not used.
namespace Nancy.Hosting.Self
{
    public class UrlReservations
    {
        public bool CreateAutomatically { get; set; }
    }
}
