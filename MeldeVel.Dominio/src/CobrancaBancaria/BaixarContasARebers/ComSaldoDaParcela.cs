/*
 * Enumerator wrapper over ComSaldoDaParcelaEnum, built on BaseParaEnumerador with a parameterless
 * constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class ComSaldoDaParcela : BaseParaEnumerador<ComSaldoDaParcelaEnum>
    {
        public ComSaldoDaParcela() : base() { }
    }
}
