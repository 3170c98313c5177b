/*
 * Boleto filter that takes a list of payment means codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorMeiosDePagamento : IFiltroBoleto
    {
        List<int> MeiosDePagamento { get; set; }
    }
}
