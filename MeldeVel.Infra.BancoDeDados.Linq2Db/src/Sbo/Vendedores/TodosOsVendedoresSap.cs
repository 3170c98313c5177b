/*
 * Reads SAP sales employees from the local company's database, or the logged-in company's: one by
 * code, several by a code list, or all.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Vendedores;

/// <summary>
/// Sales employees of the SAP company (OSLP), read from the local company's database or the logged company's.
/// </summary>
public class TodosOsVendedoresSap : Repositorio<VendedorSap>, ITodosOsVendedoresSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVendedoresSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// No fluent mapping is added for VendedorSap here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only a null company or a null database name falls back to the logged-in company; an empty
    /// name is passed on as is, unlike the invoice usage repository.
    /// </summary>
    public VendedorSap ObterPor(int codigo, EmpresaLocal empresaLocal) =>
        ObterSimplesPor(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, v => v.Codigo == codigo);

    /// <summary>
    /// The code list becomes a membership test on Codigo inside the query.
    /// </summary>
    public List<VendedorSap> ObterPor(List<int> codigos, EmpresaLocal empresaLocal) =>
        ObterPor(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, v => codigos.Contains(v.Codigo));

    public List<VendedorSap> ObterTodos(EmpresaLocal empresaLocal) =>
        ObterTodos(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb);
}
