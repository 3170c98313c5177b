namespace MeldeVel.Dominio.WhatsApp
{
    /// <summary>
    /// Sending of WhatsApp messages through the messaging API, registered in the container; nothing
    /// calls a member yet.
    /// </summary>
    public interface ITodasAsMensagemWhatsApp
    {
    }
}
