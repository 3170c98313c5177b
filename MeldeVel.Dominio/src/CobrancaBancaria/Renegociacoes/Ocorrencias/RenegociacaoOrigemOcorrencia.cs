/*
 * Declares the occurrence-origin type by closing the shared enumerator base over its enum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias
{
    public class RenegociacaoOrigemOcorrencia : BaseParaEnumerador<RenegociacaoOrigemOcorrenciaEnum>
    {
    }
}
