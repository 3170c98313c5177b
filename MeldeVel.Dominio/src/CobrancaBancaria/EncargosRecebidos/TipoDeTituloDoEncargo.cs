/*
 * Adds nothing of its own; all behavior comes from BaseParaEnumerador over
 * TipoDeTituloDoEncargoEnum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public class TipoDeTituloDoEncargo : BaseParaEnumerador<TipoDeTituloDoEncargoEnum>
    {
    }
}
