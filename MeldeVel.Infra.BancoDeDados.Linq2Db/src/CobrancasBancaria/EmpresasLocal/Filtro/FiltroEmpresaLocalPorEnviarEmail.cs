using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;

/// <summary>
/// Companies that do or do not send the bill, DANFE and XML by e-mail.
/// </summary>
public class FiltroEmpresaLocalPorEnviarEmail : IFiltroEmpresaLocalPorEnviarEmail
{
    public bool EnviarBoletoDanfeXml { get; set; }

    public Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro() => e => e.EnviarBoleto == EnviarBoletoDanfeXml;
}
