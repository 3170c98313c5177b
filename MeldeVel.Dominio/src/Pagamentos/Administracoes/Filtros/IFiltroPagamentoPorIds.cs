/*
 * A payment filter whose criterion is a list of long ids, the same type as Pagamento.Codigo.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorIds : IFiltroPagamento
    {
        List<long> ListaDeIds { get; set; }
    }
}
