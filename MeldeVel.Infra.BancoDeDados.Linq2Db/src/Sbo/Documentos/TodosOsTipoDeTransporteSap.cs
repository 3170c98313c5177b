/*
 * Returns TipoDeTransporteSap rows by calling the base ObterPor with only a database name. When no
 * name is passed, it falls back to the logged-in local company's BancoDeDados, taken from
 * IEmpresaLocalLogada rather than from the SAP company.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

public class TodosOsTipoDeTransporteSap : Repositorio<TipoDeTransporteSap>, ITodosOsTipoDeTransporteSap
{
    private readonly IEmpresaLocalLogada _empresaLocalLogada;

    public TodosOsTipoDeTransporteSap(IControleDeTransacao controleDeTransacao, IEmpresaLocalLogada empresaLocalLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLocalLogada = empresaLocalLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<TipoDeTransporteSap> ObterTodosPor(string? bancoDeDados = null)
    {
        var tiposDeTransportes = ObterPor(bancoDeDados ?? _empresaLocalLogada.BancoDeDados);

        return tiposDeTransportes;
    }
}
