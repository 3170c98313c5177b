/*
 * Describes a partner by code and name, the item type of the lists that the email service returns.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    public interface IParceiroEmail
    {
        string ParceiroCodigo { get; set; }
        string ParceiroNome { get; set; }
    }
}
