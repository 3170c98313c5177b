namespace MeldeVel.Dominio.WhatsApp
{
    /// <summary>
    /// Sender of WhatsApp messages through the messaging API (registered; no caller asks it for a member yet).
    /// </summary>
    public interface ITodasAsMensagemWhatsApp
    {
    }
}
