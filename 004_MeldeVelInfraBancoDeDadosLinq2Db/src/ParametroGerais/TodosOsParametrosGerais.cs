using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais;

/// <summary>
/// The general settings (one row of IV_IB_ParametrosGerais) in the logged-in company database.
/// </summary>
public class TodosOsParametrosGerais : Repositorio<ParametroGeral>, ITodosOsParametrosGerais
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsParametrosGerais(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The stored settings, or null while none was saved.
    /// </summary>
    public ParametroGeral Obter() => ObterSimplesPor(_empresaLogada.CompanyDb);

    public void Incluir(ParametroGeral parametro) => Incluir(_empresaLogada.CompanyDb, parametro);

    public void Atualizar(ParametroGeral parametro) => Atualizar(_empresaLogada.CompanyDb, parametro);

    public void Remover(ParametroGeral parametro) => Remover(_empresaLogada.CompanyDb, parametro);
}
