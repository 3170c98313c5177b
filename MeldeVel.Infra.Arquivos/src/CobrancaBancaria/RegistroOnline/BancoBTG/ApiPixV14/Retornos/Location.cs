/*
 * Location block of a Pix reply; on registration only url is read, and it is copied into the
 * document as the Pix link.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos
{
    public class Location
    {
        public string id { get; set; }
        public string type { get; set; }
        public long taxId { get; set; }
        public string url { get; set; }
        public object description { get; set; }
        public string path { get; set; }
        public string integrationUrl { get; set; }
    }
}
