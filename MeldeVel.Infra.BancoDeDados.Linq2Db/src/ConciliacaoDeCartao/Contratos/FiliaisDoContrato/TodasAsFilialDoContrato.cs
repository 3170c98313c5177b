/*
 * A repository for FilialDoContrato rows, linked to card contracts by ContratoCodigo, in the
 * logged company's CompanyDb. It reads the branches of one contract or of many contracts. Callers
 * pass lists for include, update and remove, and these are converted to arrays for the base
 * Repositorio overloads.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.FiliaisDoContrato;

/// <summary>
/// The branches of the card contracts (IV_IB_FilialDoContrato), in the company database.
/// </summary>
public class TodasAsFilialDoContrato : Repositorio<FilialDoContrato>, ITodasAsFilialDoContrato
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFilialDoContrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// This returns every branch linked to one contract. ObterTodosPorContrato does the same for
    /// several contracts in one query; for example, codes 1 and 2 return the branches of both
    /// contracts together.
    /// </summary>
    public List<FilialDoContrato> ObterPor(int contratoCodigo) => ObterPor(_empresaLogada.CompanyDb, f => f.ContratoCodigo == contratoCodigo);

    public List<FilialDoContrato> ObterTodosPorContrato(List<int> contratosCodigos) => ObterPor(_empresaLogada.CompanyDb, f => contratosCodigos.Contains(f.ContratoCodigo));

    /// <summary>
    /// A null list throws at ToArray. An empty list still reaches the base overload, as an empty
    /// array.
    /// </summary>
    public void Incluir(List<FilialDoContrato> filiais) => Incluir(_empresaLogada.CompanyDb, filiais.ToArray());

    public void Atualizar(List<FilialDoContrato> filiais) => Atualizar(_empresaLogada.CompanyDb, filiais.ToArray());

    public void Remover(List<FilialDoContrato> filiais) => Remover(_empresaLogada.CompanyDb, filiais.ToArray());
}
