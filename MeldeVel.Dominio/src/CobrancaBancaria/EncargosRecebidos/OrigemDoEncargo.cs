/*
 * Wrapper class for OrigemDoEncargoEnum; all its behavior comes from BaseParaEnumerador.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public class OrigemDoEncargo : BaseParaEnumerador<OrigemDoEncargoEnum>
    {
    }
}
