namespace MeldeVel.Dominio.CobrancaBancaria.WhatsApps
{
    /// <summary>
    /// A partner named in a WhatsApp send, e.g. one left out for having no valid phone.
    /// </summary>
    public interface IParceiroTelefone
    {
        string ParceiroCodigo { get; set; }
        string ParceiroNome { get; set; }
    }
}
