/*
 * A payment filter over a due-date range in which either bound may be null.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorVencimento : IFiltroPagamento
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
