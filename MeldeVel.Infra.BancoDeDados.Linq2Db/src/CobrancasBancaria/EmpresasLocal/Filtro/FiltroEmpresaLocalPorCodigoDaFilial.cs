using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;

/// <summary>
/// Companies whose branch is in the list; an empty list matches none.
/// </summary>
public class FiltroEmpresaLocalPorCodigoDaFilial : IFiltroEmpresaLocalPorCodigoDaFilial
{
    public List<int> CodigosDeFilial { get; set; } = new List<int>();

    public Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro() => e => CodigosDeFilial.Contains(e.CodigoDaFilial);
}
