/*
 * Builds a predicate that selects partners whose PessoaFisica flag is false.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorPessoaJuridica : IFiltroParceiroPorPessoaJuridica
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s => s.PessoaFisica == false;
    }
}
