/*
 * Holds an error reply from the score API; ErroToken is a flag of its own beside the reply fields.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    public class RetornoErroSerasaApiV14
    {
        public string code { get; set; }

        public string message { get; set; }

        public bool ErroToken { get; set; }
        public Fault fault { get; set; }
    }
    public class Detail
    {
        public string errorcode { get; set; }
    }
    public class Fault
    {
        public string faultstring { get; set; }
        public Detail detail { get; set; }
    }
}
