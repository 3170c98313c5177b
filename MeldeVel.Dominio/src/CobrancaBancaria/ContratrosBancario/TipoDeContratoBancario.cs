/*
 * Closes BaseParaEnumerador over TipoDeContratoBancarioEnum and adds no members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoDeContratoBancario : BaseParaEnumerador<TipoDeContratoBancarioEnum>
    {
    }
}
