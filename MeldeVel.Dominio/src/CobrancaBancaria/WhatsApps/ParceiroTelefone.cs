/*
 * Plain data holder that pairs a partner code with a partner name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.WhatsApps
{
    public class ParceiroTelefone : IParceiroTelefone
    {
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
    }
}
