/*
 * Error body of the API: message comes from JSON, while callers set ErroCodigo from the HTTP
 * status.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public class RetornoErroVanNexxeraV10
    {
        public string message { get; set; }
        public string ErroCodigo { get; set; }
    }
}
