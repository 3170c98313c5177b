/*
 * Enumerator wrapper over TipoDeBaixarContaAReceberEnum; all behaviour comes from
 * BaseParaEnumerador.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class TipoDeBaixarContaAReceber : BaseParaEnumerador<TipoDeBaixarContaAReceberEnum>
    {
    }
}
