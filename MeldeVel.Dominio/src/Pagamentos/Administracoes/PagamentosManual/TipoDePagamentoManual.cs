/*
 * Exposes TipoDePagamentoManualEnum through the shared enumerator base, adding nothing.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual
{
    public class TipoDePagamentoManual : BaseParaEnumerador<TipoDePagamentoManualEnum>
    {

    }
}
