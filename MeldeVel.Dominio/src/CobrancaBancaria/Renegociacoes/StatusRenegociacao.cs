/*
 * Declares the renegotiation status type by closing the shared enumerator base over its enum.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    public class StatusRenegociacao : BaseParaEnumerador<StatusRenegociacaoEnum>
    {
    }
}
