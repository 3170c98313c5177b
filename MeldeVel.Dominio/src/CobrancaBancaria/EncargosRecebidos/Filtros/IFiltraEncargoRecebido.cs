/*
 * Declares the base received-charge filter, which returns an expression tree predicate over
 * EncargoRecebido.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebido
    {
        Expression<Func<EncargoRecebido, bool>> ObterExpressaoParaFiltro();
    }
}
