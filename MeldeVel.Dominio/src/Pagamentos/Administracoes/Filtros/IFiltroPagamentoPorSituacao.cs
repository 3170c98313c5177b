/*
 * A payment filter whose criterion is a list of int situation ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorSituacao : IFiltroPagamento
    {
        List<int> SituacaoIds { get; set; }
    }
}
