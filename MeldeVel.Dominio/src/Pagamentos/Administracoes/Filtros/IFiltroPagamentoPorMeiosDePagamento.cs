/*
 * A payment filter whose criterion is a list of int payment-means codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorMeiosDePagamento : IFiltroPagamento
    {
        List<int> MeiosDePagamento { get; set; }
    }
}
