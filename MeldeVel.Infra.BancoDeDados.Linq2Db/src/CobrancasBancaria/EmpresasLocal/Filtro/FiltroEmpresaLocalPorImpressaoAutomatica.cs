using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;

/// <summary>
/// Companies that do or do not print the bill automatically.
/// </summary>
public class FiltroEmpresaLocalPorImpressaoAutomatica : IFiltroEmpresaLocalPorImpressaoAutomatica
{
    public bool ImpressaoAutomatica { get; set; }

    public Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro() => e => e.ImpressaoBoleto == ImpressaoAutomatica;
}
