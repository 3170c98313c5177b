/*
 * Handler signature for send-email events: the sender plus SendEmailArgs.
 */
namespace TortaRia.Infra.Cobranca.Antigo.Email.Events
{
    public delegate void OnSendEmailHandle(object sender, SendEmailArgs args);
}
