/*
 * Wraps OrigemNomeFilialEnum through BaseParaEnumerador and adds no members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Filiais
{
    public class OrigemNomeFilial : BaseParaEnumerador<OrigemNomeFilialEnum>
    {
    }
}
