/*
 * Sends a ready MailMessage through an SMTP server, with host, port, login and TLS choice taken
 * from the parameters. A fresh client is created for each call and disposed afterwards.
 */
using MeldeVel.Dominio.Emails;
using System.Net.Mail;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public class ComunicacaoSmtp : IComunicacaoSmtp
{
    public void Enviar(MailMessage mensagem, ParametroEmail parametroEmail)
    {
        using var smtpClient = new SmtpClient(parametroEmail.Smtp, parametroEmail.Porta);
        
        smtpClient.UseDefaultCredentials = false;
        smtpClient.Credentials = new System.Net.NetworkCredential(parametroEmail.Usuario, parametroEmail.Senha);
        smtpClient.EnableSsl = parametroEmail.UsaTsl;
        // 60000 milliseconds, one minute, for the blocking Send.
        smtpClient.Timeout = 60000;

        smtpClient.Send(mensagem);
    }
}
