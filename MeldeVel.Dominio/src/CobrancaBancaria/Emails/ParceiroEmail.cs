/*
 * Plain IParceiroEmail implementation holding a partner's code and name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    public class ParceiroEmail : IParceiroEmail
    {
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
    }
}
