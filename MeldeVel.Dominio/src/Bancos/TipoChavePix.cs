/*
 * Gives the PIX key type enum the shared enumerator base behaviour.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.Bancos
{
    public class TipoChavePix : BaseParaEnumerador<TipoChavePixEnum>
    {
    }
}
