/*
 * Shape of a Finnet error reply, holding its status and message as text.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10.Retornos
{
    public class RetornoDeErroFinnetV1
    {
        public string Status { get; set; }
        public string Mensagem { get; set; }
    }
}
