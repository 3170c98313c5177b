/*
 * Gives ProcessoConciliacaoServicoEnum the shared BaseParaEnumerador behaviour and adds no
 * members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public class ProcessoConciliacaoServico : BaseParaEnumerador<ProcessoConciliacaoServicoEnum>
    {
    }
}
