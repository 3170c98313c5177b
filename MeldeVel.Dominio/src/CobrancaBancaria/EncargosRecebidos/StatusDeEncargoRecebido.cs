/*
 * Adds nothing of its own; all behavior comes from BaseParaEnumerador over
 * StatusDeEncargoRecebidoEnum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public class StatusDeEncargoRecebido : BaseParaEnumerador<StatusDeEncargoRecebidoEnum>
    {
    }
}
