using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais;

/// <summary>
/// The general settings (one row of IV_IB_ParametrosGerais) in the add-on's database, where the
/// billing migration runner creates the table.
/// </summary>
public class TodosOsParametrosGerais : Repositorio<ParametroGeral>, ITodosOsParametrosGerais
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsParametrosGerais(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The stored settings, or null while none was saved.
    /// </summary>
    public ParametroGeral Obter() => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados);

    public void Incluir(ParametroGeral parametro) => Incluir(_bancoDeDadosAddon.BancoDeDados, parametro);

    public void Atualizar(ParametroGeral parametro) => Atualizar(_bancoDeDadosAddon.BancoDeDados, parametro);

    public void Remover(ParametroGeral parametro) => Remover(_bancoDeDadosAddon.BancoDeDados, parametro);
}
