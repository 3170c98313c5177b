/*
 * Exposes the BoletoStatus enumeration through the shared enumerator base, adding no members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class StatusBoleto : BaseParaEnumerador<BoletoStatus>
    {
    }
}
