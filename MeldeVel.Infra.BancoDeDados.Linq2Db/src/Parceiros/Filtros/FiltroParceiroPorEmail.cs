/*
 * Builds a predicate that matches partners whose Email contains the filter's Email as a substring,
 * exact matches included.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorEmail : IFiltroParceiroPorEmail
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s => s.Email == Email || s.Email.Contains(Email);
    }

    public string Email { get; set; }
}
