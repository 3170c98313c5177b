/*
 * Error body of the version 2 API; every field, code and timestamp included, stays as text, so
 * deserialization parses nothing.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20.Retorno
{
    public class RetornoErroPagSeguroV20
    {
        public string code { get; set; }

        public string codeValue { get; set; }

        public string message { get; set; }

        public string path { get; set; }

        public string timestamp { get; set; }
    }
}
