/*
 * Exposes ProcessoDdaServicoEnum through the shared BaseParaEnumerador base, adding no members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public class ProcesoDdaServico : BaseParaEnumerador<ProcessoDdaServicoEnum>
    {
    }
}
