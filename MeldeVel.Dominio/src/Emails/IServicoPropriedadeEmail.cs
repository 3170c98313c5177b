/*
 * Returns the OAuth 2.0 e-mail properties for a given send type.
 */
namespace MeldeVel.Dominio.Emails
{
    public interface IServicoPropriedadeEmail
    {
        PropriedadaEmailOAuth2 Obter(TipoEnvioEmailEnum tipoEnvio);
    }
}
