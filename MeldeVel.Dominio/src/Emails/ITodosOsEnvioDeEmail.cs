/*
 * Sends one e-mail described by a ParametroEmail.
 */
namespace MeldeVel.Dominio.Emails
{
    public interface ITodosOsEnvioDeEmail
    {
        void EnviarEmail(ParametroEmail parametroEmail);
    }
}
