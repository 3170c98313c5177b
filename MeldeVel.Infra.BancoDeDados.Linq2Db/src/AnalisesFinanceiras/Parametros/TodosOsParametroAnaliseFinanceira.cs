using MeldeVel.Dominio.AnalisesFinanceiras.Parametros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.Parametros;

/// <summary>
/// The financial analysis settings (one row of IV_IB_ParametroAnaliseFinanceira) in the logged-in
/// company database.
/// </summary>
public class TodosOsParametroAnaliseFinanceira : Repositorio<ParametroAnaliseFinanceira>, ITodosOsParametroAnaliseFinanceira
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsParametroAnaliseFinanceira(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The stored settings, or null while none was saved.
    /// </summary>
    public ParametroAnaliseFinanceira Obter() => ObterSimplesPor(_empresaLogada.CompanyDb);

    public void Incluir(ParametroAnaliseFinanceira parametroDeAnalise) => Incluir(_empresaLogada.CompanyDb, parametroDeAnalise);

    public void Atualizar(ParametroAnaliseFinanceira parametroDeAnalise) => Atualizar(_empresaLogada.CompanyDb, parametroDeAnalise);
}
