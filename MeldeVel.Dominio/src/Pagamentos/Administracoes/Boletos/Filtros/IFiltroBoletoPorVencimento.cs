/*
 * Due-date Boleto filter whose two bounds are nullable, so either can be left unset.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorVencimento : IFiltroBoleto
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
