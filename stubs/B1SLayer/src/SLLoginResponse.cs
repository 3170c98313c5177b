// Stand-in for B1SLayer (SAP Business One Service Layer client): the answer of a Service Layer login.
namespace B1SLayer
{
    public class SLLoginResponse
    {
        public string SessionId { get; set; }

        public string Version { get; set; }

        public int SessionTimeout { get; set; }
    }
}
