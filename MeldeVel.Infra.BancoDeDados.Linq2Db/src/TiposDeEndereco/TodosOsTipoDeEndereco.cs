/*
 * Reads address types through the repository base, always scoped to the logged-in company's
 * database from IEmpresaLogada.CompanyDb, and returns them either as entities or as
 * code/description pairs.
 */
using FluentMigrator.Runner.Helpers;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.TiposDeEndereco;

public class TodosOsTipoDeEndereco : Repositorio<TipoDeEndereco>, ITodosOsTipoDeEndereco
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly string _nomeDaTabela = PrefixoDeTabela(nameof(TipoDeEndereco));

    public TodosOsTipoDeEndereco(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }


    /// <summary>
    /// Left empty, so no fluent mapping is added for this entity here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
     
    }

    public List<TipoDeEndereco> ObterTodos()
    {
        return ObterTodos(_empresaLogada.CompanyDb);
    }

    public List<KeyValuePair<int,string>> ObterTodosChavesDeValores()
    {
        // Going through ToDictionary means a duplicate Codigo throws ArgumentException rather than
        // producing repeated pairs.
        return ObterTodos(_empresaLogada.CompanyDb).ToDictionary(c => c.Codigo, c => c.Descricao).ToList();
    }
}
