/*
 * Plain data holder for url, method, expires and limit values, with no logic.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera
{
    public class TokenVanNexxera
    {
        public string url { get; set; }
        public string method { get; set; }
        public int expires { get; set; }
        public int limit { get; set; }
    }
}
