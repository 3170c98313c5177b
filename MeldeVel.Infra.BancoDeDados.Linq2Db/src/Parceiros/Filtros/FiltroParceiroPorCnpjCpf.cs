/*
 * Matches partners whose CpfCnpj, with dots, slashes and hyphens removed, equals CnpjCpf exactly;
 * CnpjCpf itself is not stripped, so it has to be given without those symbols.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorCnpjCpf : IFiltroParceiroPorCnpjCpf
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s =>  s.CpfCnpj.Replace(".", "").Replace("/", "").Replace("-", "") == CnpjCpf;
    }

    public string CnpjCpf { get; set; }
}
