/*
 * Serves SboEmpresa rows to search screens: ObterPor hands the field name, search value and
 * optional conditions to the base ObterExpressao and runs the resulting filter through the base
 * ObterPor against the chosen database. DefinirExtrutura adds nothing, so the base class's mapping
 * is used unchanged.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Empresas;

/// <summary>
/// Pick list of the SAP companies (SRGC of the SAP common database) unless another database is given.
/// </summary>
public class TodasAsSboEmpresa : Repositorio<SboEmpresa>, ITodasAsSboEmpresa, ITodasListaDeSelecao<SboEmpresa>
{
    private readonly IDbConnectionString _dbConnectionString;

    public TodasAsSboEmpresa(IControleDeTransacao controleDeTransacao, IDbConnectionString dbConnectionString, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _dbConnectionString = dbConnectionString;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboEmpresa> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // Only null falls back to the CommonDb of the connection string; an empty string is passed
        // on as a database name.
        return base.ObterPor(bancoDeDados ?? _dbConnectionString.CommonDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
