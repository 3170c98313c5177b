/*
 * Declares the payment entry type as an empty subclass of the shared enumerator base, typed by
 * TipoLancamentoPagamentoEnum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.Enums
{
    public class TipoLancamentoPagamento : BaseParaEnumerador<TipoLancamentoPagamentoEnum>
    {
    }
}
