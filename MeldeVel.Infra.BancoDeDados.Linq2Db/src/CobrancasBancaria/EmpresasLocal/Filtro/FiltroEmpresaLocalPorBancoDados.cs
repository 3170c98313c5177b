/*
 * Filters local companies to those whose BancoDeDados equals the set name. Unlike the template
 * filters it never returns null, so it always adds a condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;

/// <summary>
/// The company of the given SAP database.
/// </summary>
public class FiltroEmpresaLocalPorBancoDados : IFiltroEmpresaLocalPorBancoDados
{
    public string BancoDeDados { get; set; }

    public Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro() => e => e.BancoDeDados == BancoDeDados;
}
