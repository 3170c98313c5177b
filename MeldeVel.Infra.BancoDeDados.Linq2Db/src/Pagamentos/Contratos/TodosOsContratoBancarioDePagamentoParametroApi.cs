/*
 * Keeps the API parameters of payment contracts in the logged company's database, tied to a
 * contract by ContratoCodigo. Reads take one contract id or several, list writes pass the rows as
 * an array, and deletes go by contract or by rows. Each method hands _empresaLogada.CompanyDb to
 * the base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;

/// <summary>
/// API parameters of the payment contracts (IV_IB_ContratoBancarioDePagamentoParametroApi), in the company database.
/// </summary>
public class TodosOsContratoBancarioDePagamentoParametroApi : Repositorio<ContratoBancarioDePagamentoParametroApi>, ITodosOsContratoBancarioDePagamentoParametroApi
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsContratoBancarioDePagamentoParametroApi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Adds no fluent mapping, so no table name, key or ignored property is set here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ContratoBancarioDePagamentoParametroApi> ObterPor(int contratoId) => ObterPor(_empresaLogada.CompanyDb, p => p.ContratoCodigo == contratoId);

    /// <summary>
    /// Inserts only; parameters already stored for the contract stay.
    /// </summary>
    public void Adicionar(List<ContratoBancarioDePagamentoParametroApi> parametrosApi) => Incluir(_empresaLogada.CompanyDb, parametrosApi.ToArray());

    public void Atualizar(List<ContratoBancarioDePagamentoParametroApi> parametrosApi) => Atualizar(_empresaLogada.CompanyDb, parametrosApi.ToArray());

    /// <summary>
    /// Deletes every parameter of the contract, while the list overload deletes only the rows
    /// given.
    /// </summary>
    public void RemoverPor(int contratoId) => Remover(_empresaLogada.CompanyDb, p => p.ContratoCodigo == contratoId);

    public void RemoverPor(List<ContratoBancarioDePagamentoParametroApi> parametrosApi) => Remover(_empresaLogada.CompanyDb, parametrosApi.ToArray());

    /// <summary>
    /// Parameters of any listed contract; an empty list gives none.
    /// </summary>
    public List<ContratoBancarioDePagamentoParametroApi> ObterPor(List<int> contratosId) => ObterPor(_empresaLogada.CompanyDb, p => contratosId.Contains(p.ContratoCodigo));
}
