/*
 * Reads the current date from the logged-in company's database server with a raw scalar query
 * written in HANA or SQL Server syntax. DataServidor is only the entity type the Repositorio base
 * is given, so DefinirExtrutura adds no mapping. The query runs through the base class's Executar
 * against CompanyDb.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class DataServidor
{
    public DateTime DataAgora { get; set; }
}
public class DataDoServidor : Repositorio<DataServidor>, IDataDoServidor
{
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    private readonly IEmpresaLogada _empresaLogada;

    public DataDoServidor(IControleDeTransacao controleDeTransacao,
                          ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
                          IEmpresaLogada empresaLogada,
                          MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DateTime DataAgora()
    {
        // On HANA, current_date yields only a date, while GETDATE also carries the time of day.
        var query = _tiposDeConexaoComBancoDeDados.IsHana() ? "SELECT current_date FROM dummy" : "SELECT GETDATE()";
        return this.Executar(_empresaLogada.CompanyDb, db =>
       {
           var data = db.Execute<DateTime>(query);
           return data;
       });
    }
}
