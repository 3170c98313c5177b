/*
 * A repository for TaxaParcelamento rows in the logged company's CompanyDb. The rates are read by
 * a list of contract codes, and they are included or removed in bulk by converting the caller's
 * list to an array for the base Repositorio.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.ProdutosDoContrato.TaxasParcelamento;

/// <summary>
/// The instalment rates of the products of the card contracts (IV_IB_TaxaParcelamento), in the company database.
/// </summary>
public class TodasAsTaxaParcelamento : Repositorio<TaxaParcelamento>, ITodasAsTaxaParcelamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsTaxaParcelamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The codes are compared with TaxaParcelamento.ContratoId. The other contract repositories use
    /// ContratoCodigo or CodigoDoContrato, so the values passed must be the ones held in
    /// ContratoId.
    /// </summary>
    public List<TaxaParcelamento> ObterTodosPorContratos(List<int> contratosCodigos) => ObterPor(_empresaLogada.CompanyDb, t => contratosCodigos.Contains(t.ContratoId));

    /// <summary>
    /// Each write converts the list with ToArray, so a null list throws before any database work.
    /// </summary>
    public void Incluir(List<TaxaParcelamento> taxas) => Incluir(_empresaLogada.CompanyDb, taxas.ToArray());

    public void Remover(List<TaxaParcelamento> taxas) => Remover(_empresaLogada.CompanyDb, taxas.ToArray());
}
