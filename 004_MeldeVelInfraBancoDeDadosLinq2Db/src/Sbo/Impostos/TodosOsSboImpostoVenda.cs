using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

/// <summary>
/// Pick list of the sales tax codes of SAP (OSTC), in the logged-in company database unless another is given.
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
}
