/*
 * A repository for TipoDeExtratoDoContrato rows, linked to contracts by ContratoCodigo, in the
 * logged company's CompanyDb. It reads the statement types of one contract or of a list of
 * contracts. Callers pass lists for include, update and remove, and these are converted to arrays
 * for the base Repositorio.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.TiposDeExtrato;

/// <summary>
/// The statement types of the card contracts (IV_IB_TiposDeExtratoDoContrato), in the company database.
/// </summary>
public class TodosOsTiposDeExtratoDoContrato : Repositorio<TipoDeExtratoDoContrato>, ITodosOsTiposDeExtratoDoContrato
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsTiposDeExtratoDoContrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// This returns every statement type of one contract, and an unknown code gives an empty list.
    /// ObterTodosPorContrato, below, uses the same column for many codes at once.
    /// </summary>
    public List<TipoDeExtratoDoContrato> ObterPor(int contratoCodigo) => ObterPor(_empresaLogada.CompanyDb, t => t.ContratoCodigo == contratoCodigo);

    /// <summary>
    /// Both reads compare with ContratoCodigo. An empty contratosCodigos list matches nothing, so
    /// it does not return every contract.
    /// </summary>
    public List<TipoDeExtratoDoContrato> ObterTodosPorContrato(List<int> contratosCodigos) => ObterPor(_empresaLogada.CompanyDb, t => contratosCodigos.Contains(t.ContratoCodigo));

    /// <summary>
    /// Each write copies the list with ToArray. A null list throws before the base overload runs.
    /// </summary>
    public void Incluir(List<TipoDeExtratoDoContrato> tiposDeExtrato) => Incluir(_empresaLogada.CompanyDb, tiposDeExtrato.ToArray());

    public void Atualizar(List<TipoDeExtratoDoContrato> tiposDeExtrato) => Atualizar(_empresaLogada.CompanyDb, tiposDeExtrato.ToArray());

    public void Remover(List<TipoDeExtratoDoContrato> tiposDeExtrato) => Remover(_empresaLogada.CompanyDb, tiposDeExtrato.ToArray());
}
