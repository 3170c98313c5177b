/*
 * Supplies TipoRecebimentoCartaoEnum to BaseParaEnumerador and adds no members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class TipoRecebimentoCartao:BaseParaEnumerador<TipoRecebimentoCartaoEnum>
    {
    }
}
