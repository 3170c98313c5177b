using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Municipios;

/// <summary>
/// Cities of the SAP company (OCNT), read from the given database or the logged company's.
/// </summary>
public class TodoOsSboMunicipio : Repositorio<SboMunicipio>, ITodoOsSboMunicipio
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodoOsSboMunicipio(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboMunicipio> ObterTodosPor(string bancoDeDados = null) => ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    public List<SboMunicipio> ObterPor(string uf, string bancoDeDados) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, m => m.CodigoUf == uf);

    /// <summary>
    /// The cities of the state whose name contains the excerpt; with no excerpt, all of the state.
    /// </summary>
    public List<SboMunicipio> ObterPor(string uf, string trechoDoNome, string bancoDeDados)
    {
        if (string.IsNullOrEmpty(trechoDoNome))
            return ObterPor(uf, bancoDeDados);

        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, m => m.CodigoUf == uf && m.Nome.Contains(trechoDoNome));
    }
}
