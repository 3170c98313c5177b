/*
 * Matches partners by phone. It compares Telefone1, Telefone2 and both of their concatenations,
 * each without parentheses, hyphens or spaces, against Telefone as given.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorTelefone : IFiltroParceiroPorTelefone
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Telefone is not stripped, so it must already lack those symbols. Concatenating the
        // fields lets (22) and 3333-4444 match 2233334444.
        return s => s.Telefone1.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == Telefone
                    || s.Telefone2.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == Telefone
                    || (s.Telefone1 + s.Telefone2).Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                    Telefone
                    || (s.Telefone2 + s.Telefone1).Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                    Telefone;
    }

    public string Telefone { get; set; }
}
