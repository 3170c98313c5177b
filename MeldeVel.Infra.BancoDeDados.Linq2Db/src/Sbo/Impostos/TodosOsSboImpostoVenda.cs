using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

/// <summary>
/// The sales tax codes of SAP (OSTC), as a list and as a selection list, in the logged-in company
/// database unless another is given.
/// </summary>
public class TodosOsSboImpostoVenda : Repositorio<SboImpostoVenda>, ITodosOsSboImpostoVenda, ITodasListaDeSelecao<SboImpostoVenda>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboImpostoVenda(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboImpostoVenda> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }

    public List<SboImpostoVenda> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The tax code of the given code; null when there is none.
    /// </summary>
    public SboImpostoVenda ObterPor(string codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, i => i.Codigo == codigo);
}
