using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.PreferenciasDosUsuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.PreferenciasDosUsuarios;

/// <summary>
/// The users' preferences (IV_IB_PreferenciasDoUsuario), in the database of the logged-in company,
/// beside the web client's saved filters.
/// </summary>
public class TodasAsPreferenciasDoUsuario : Repositorio<PreferenciasDoUsuario>, ITodasAsPreferenciasDoUsuario
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsPreferenciasDoUsuario(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public void Incluir(PreferenciasDoUsuario preferenciasDoUsuario) => Incluir(_empresaLogada.CompanyDb, preferenciasDoUsuario);

    public void Atualizar(PreferenciasDoUsuario preferenciasDoUsuario) => Atualizar(_empresaLogada.CompanyDb, preferenciasDoUsuario);

    /// <summary>
    /// The user's stored preferences, or null when none were saved yet.
    /// </summary>
    public PreferenciasDoUsuario ObterPreferencia(string nomeDoUsuario) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, p => p.NomeDoUsuario == nomeDoUsuario);
}
