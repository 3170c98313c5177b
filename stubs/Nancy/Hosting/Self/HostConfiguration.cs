// Stand-in for Nancy.Hosting.Self (a small module host on HttpListener): the settings of a host.
using System;

namespace Nancy.Hosting.Self
{
    public class HostConfiguration
    {
        public UrlReservations UrlReservations { get; set; } = new UrlReservations();

        /// <summary>Receives the exceptions of the routes and of the listener.</summary>
        public Action<Exception> UnhandledExceptionCallback { get; set; } = _ => { };
    }
}
