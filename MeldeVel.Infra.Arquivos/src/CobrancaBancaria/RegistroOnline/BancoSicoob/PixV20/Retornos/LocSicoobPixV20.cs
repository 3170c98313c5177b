/*
 * Plain data holder for an id, a location string and a tipoCob string.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos
{
    public class LocSicoobPixV20
    {
        public int id { get; set; }
        public string location { get; set; }
        public string tipoCob { get; set; }
    }
}
