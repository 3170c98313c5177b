/*
 * Reads cost accounting dimension rows by code or in full through the Repositorio base. Both calls
 * take an optional IEmpresaLocal: when it is given and its BancoDeDados is non-null, that database
 * is read, otherwise the logged company's CompanyDb.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;

/// <summary>
/// Cost accounting dimensions of the SAP company (ODIM), read from the local company's database or the logged company's.
/// </summary>
public class TodasAsSboDimensao : Repositorio<SboDimensao>, ITodasAsSboDimensao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsSboDimensao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// An empresaLocal whose BancoDeDados is null also falls back to CompanyDb; an empty string is
    /// used as is, since ?? tests only for null.
    /// </summary>
    public SboDimensao ObterPor(int codigo, IEmpresaLocal empresaLocal = null) =>
        ObterSimplesPor(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, d => d.Codigo == codigo);

    public List<SboDimensao> ObterTodosPor(IEmpresaLocal empresaLocal = null) =>
        ObterTodos(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb);
}
