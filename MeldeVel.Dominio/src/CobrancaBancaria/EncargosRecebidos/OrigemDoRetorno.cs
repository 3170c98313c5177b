/*
 * Wrapper class for OrigemDoRetornoEnum; all its behavior comes from BaseParaEnumerador.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public class OrigemDoRetorno : BaseParaEnumerador<OrigemDoRetornoEnum>
    {
    }
}
