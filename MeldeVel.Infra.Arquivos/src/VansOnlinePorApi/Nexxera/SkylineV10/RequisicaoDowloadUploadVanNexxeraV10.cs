/*
 * Url data returned by the API for an authorized upload or download, together with its expires,
 * limit and method values.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public class RequisicaoDowloadUploadVanNexxeraV10
    {
        public int expires { get; set; }
        public int limit { get; set; }
        public string method { get; set; }
        public string url { get; set; }
    }
}
