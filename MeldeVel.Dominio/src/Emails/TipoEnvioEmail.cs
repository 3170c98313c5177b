/*
 * Wraps TipoEnvioEmailEnum through BaseParaEnumerador and adds no members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Emails
{
    public class TipoEnvioEmail : BaseParaEnumerador<TipoEnvioEmailEnum>
    {
    }
}
