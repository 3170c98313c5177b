using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The bank accounts of each statement category (IV_IB_ExtratoConfiguracaoCategoriaConta), linked by CategoriaId, in the company database.
/// </summary>
public class TodosOsExtratoConfiguracaoCategoriaConta : Repositorio<ExtratoConfiguracaoCategoriaConta>, ITodosOsExtratoConfiguracaoCategoriaConta
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracaoCategoriaConta(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoConfiguracaoCategoriaConta> ObterTodosPor(params int[] categoriasIds) => ObterPor(_empresaLogada.CompanyDb, c => categoriasIds.Contains(c.CategoriaId));

    /// <summary>
    /// Inserts the accounts one by one and sets the new id of each, which their histories then take.
    /// </summary>
    public void Incluir(params ExtratoConfiguracaoCategoriaConta[] contas)
    {
        foreach (var conta in contas)
            conta.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, conta));
    }

    public void Atualizar(params ExtratoConfiguracaoCategoriaConta[] contas) => Atualizar(_empresaLogada.CompanyDb, contas);

    public void Remover(params ExtratoConfiguracaoCategoriaConta[] contas) => Remover(_empresaLogada.CompanyDb, contas);
}
