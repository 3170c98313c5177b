/*
 * A payment filter whose criterion is a list of int status ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorStatus : IFiltroPagamento
    {
        List<int> StatusIds { get; set; }
    }
}
