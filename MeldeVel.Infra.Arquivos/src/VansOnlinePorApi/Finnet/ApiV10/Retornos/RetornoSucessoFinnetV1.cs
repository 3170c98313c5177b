/*
 * Shape of a Finnet success reply, carrying a single return text.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10.Retornos
{
    public class RetornoSucessoFinnetV1
    {
        public string Retorno { get; set; }
    }
}
