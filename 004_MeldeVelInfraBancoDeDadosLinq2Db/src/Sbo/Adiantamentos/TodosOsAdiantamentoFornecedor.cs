using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;

/// <summary>
/// The supplier down payments of SAP (ODPO), in the logged-in company database.
/// </summary>
public class TodosOsAdiantamentoFornecedor : Repositorio<AdiantamentoFornecedor>, ITodosOsAdiantamentoFornecedor
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsAdiantamentoFornecedor(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The down payments of the given suppliers that are open (DocStatus O) and not cancelled.
    /// </summary>
    public List<AdiantamentoFornecedor> ObterAbertoPor(List<string> parceirosCodigos) =>
        ObterPor(_empresaLogada.CompanyDb, a => parceirosCodigos.Contains(a.ParceiroCodigo) && a.Status == "O" && a.Cancelado == "N");
}
