using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.Categorias;

/// <summary>
/// The financial categories of the SAP user table @IB_CATEG_FIN, as a list and as a selection
/// list, in the logged-in company database unless another is given.
/// </summary>
public class TodasAsCategoriaFinanceira : Repositorio<CategoriaFinanceira>, ITodasAsCategoriaFinanceira, ITodasListaDeSelecao<CategoriaFinanceira>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsCategoriaFinanceira(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<CategoriaFinanceira> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    public List<CategoriaFinanceira> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
