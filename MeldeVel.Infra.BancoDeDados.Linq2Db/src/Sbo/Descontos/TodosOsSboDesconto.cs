/*
 * Looks up SboDesconto rows by one code or by a list of codes through the base repository's
 * ObterPor, which takes a database name and a predicate. When no database name is passed, the
 * connected SAP company's CompanyDb is used.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Descontos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Descontos;

public class TodosOsSboDesconto : Repositorio<SboDesconto>, ITodosOsSboDesconto
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodosOsSboDesconto(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboDesconto> ObterPor(string codigo, string? bancoDeDados = null)
    {
        return ObterPor(bancoDeDados ?? _empresaDoSapConectada.CompanyDb!, c => c.Codigo == codigo);
    }

    public List<SboDesconto> ObterPor(List<string> codigos, string? bancoDeDados = null)
    {
        // The list is captured in the predicate, so ["A","B"] matches rows whose Codigo is either
        // value.
        return ObterPor(bancoDeDados ?? _empresaDoSapConectada.CompanyDb!, c => codigos.Contains(c.Codigo));
    }
}
