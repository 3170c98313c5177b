/*
 * Stores the categories of bank-statement settings in the logged company's database, fetched by id
 * or by a set of ConfiguracaoId values. Inserts go through IncluirComIdentity so that each
 * category receives its generated Id, while updates and removals take arrays of entities.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The categories of each bank-statement setting (IV_IB_ExtratoConfiguracaoCategoria), linked by ConfiguracaoId, in the company database.
/// </summary>
public class TodosOsExtratoConfiguracaoCategoria : Repositorio<ExtratoConfiguracaoCategoria>, ITodosOsExtratoConfiguracaoCategoria
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracaoCategoria(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public ExtratoConfiguracaoCategoria ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Id == id);

    /// <summary>
    /// For example, configuracoesId {2, 4} returns the categories of both settings in one query,
    /// and an empty array returns none.
    /// </summary>
    public List<ExtratoConfiguracaoCategoria> ObterTodosPor(int[] configuracoesId) => ObterPor(_empresaLogada.CompanyDb, c => configuracoesId.Contains(c.ConfiguracaoId));

    /// <summary>
    /// Inserts the category and hands back (and sets) its new id.
    /// </summary>
    public int Incluir(ExtratoConfiguracaoCategoria categoria)
    {
        categoria.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, categoria));
        return categoria.Id;
    }

    /// <summary>
    /// Each category is inserted separately through the single Incluir, so every item gets its Id
    /// in list order. A failure stops the loop with the earlier items already inserted.
    /// </summary>
    public void Incluir(List<ExtratoConfiguracaoCategoria> categorias) => categorias.ForEach(c => Incluir(c));

    public void Atualizar(ExtratoConfiguracaoCategoria[] categorias) => Atualizar(_empresaLogada.CompanyDb, categorias);

    public void Remover(ExtratoConfiguracaoCategoria[] categorias) => Remover(_empresaLogada.CompanyDb, categorias);
}
