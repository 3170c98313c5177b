using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;

/// <summary>
/// Companies whose integration service is or is not enabled.
/// </summary>
public class FiltroEmpresaLocalPorServicoHabilitado : IFiltroEmpresaLocalPorServicoHabilitado
{
    public bool ServicoHabilitado { get; set; }

    public Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro() => e => e.ServicoHabilitado == ServicoHabilitado;
}
