/*
 * A repository for ProdutoDoContrato rows in the logged company's CompanyDb. Rows are read in bulk
 * by contract codes compared with CodigoDoContrato. Include, update and remove each take a list
 * and pass it as an array to the base Repositorio overload.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.ProdutosDoContrato;

/// <summary>
/// The products of the card contracts (IV_IB_ProdutosDoContrato), in the company database.
/// </summary>
public class TodosOsProdutosDoContrato : Repositorio<ProdutoDoContrato>, ITodosOsProdutosDoContrato
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsProdutosDoContrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The match is on CodigoDoContrato, and an empty list returns no products. For example,
    /// passing codes 4 and 9 returns the products of both contracts in one list.
    /// </summary>
    public List<ProdutoDoContrato> ObterTodosPorContrato(List<int> contratosCodigos) => ObterPor(_empresaLogada.CompanyDb, p => contratosCodigos.Contains(p.CodigoDoContrato));

    /// <summary>
    /// ToArray makes a copy of the list for the base overload. A null list throws
    /// ArgumentNullException.
    /// </summary>
    public void Incluir(List<ProdutoDoContrato> produtos) => Incluir(_empresaLogada.CompanyDb, produtos.ToArray());

    public void Atualizar(List<ProdutoDoContrato> produtos) => Atualizar(_empresaLogada.CompanyDb, produtos.ToArray());

    public void Remover(List<ProdutoDoContrato> produtos) => Remover(_empresaLogada.CompanyDb, produtos.ToArray());
}
