/*
 * Lists the SAP company's states through the generic repository, either from a named database or,
 * by default, from the logged company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Municipios;

/// <summary>
/// States of the SAP company (OCST), read from the given database or the logged company's.
/// </summary>
public class TodoOsSboEstado : Repositorio<SboEstado>, ITodosOsSboEstado
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodoOsSboEstado(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only null falls back to the logged company; an empty string is passed on as the database
    /// name.
    /// </summary>
    public List<SboEstado> ObterTodosPor(string bancoDeDados = null) => ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);
}
