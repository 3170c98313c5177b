/*
 * Sends an email, given as a Base64 string, using the supplied ParametroEmail.
 */
using MeldeVel.Dominio.Emails;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails
{
    public interface IComunicacaoGmail
    {
        void Enviar(string emailEmBase64, ParametroEmail parametroEmail);
    }
}
