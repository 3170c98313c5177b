/*
 * Wraps StatusDaOrdemDePagamentoEnum through BaseParaEnumerador and adds only a parameterless
 * constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public class StatusDaOrdemDePagamento : BaseParaEnumerador<StatusDaOrdemDePagamentoEnum>
    {
        public StatusDaOrdemDePagamento()
        {
        }
    }
}
