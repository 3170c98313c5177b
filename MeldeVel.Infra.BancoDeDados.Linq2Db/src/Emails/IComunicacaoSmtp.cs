/*
 * Sends a System.Net.Mail message using the supplied ParametroEmail.
 */
using System.Net.Mail;
using MeldeVel.Dominio.Emails;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails
{
    public interface IComunicacaoSmtp
    {
        void Enviar(MailMessage mensagem, ParametroEmail parametroEmail);
    }
}
