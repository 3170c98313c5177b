using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;

/// <summary>
/// The holidays of a SAP holiday table (HLD1), the table the company names in OADM.HldCode.
/// </summary>
public class TodosOsDetalhesDoFeriado : Repositorio<DetalheDoFeriado>, ITodosOsDetalhesDoFeriado
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDetalhesDoFeriado(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<DetalheDoFeriado>()
            .HasTableName("HLD1")
            .Property(f => f.CodigoDaTabelaDeFeriado).HasColumnName("HldCode")
            .Property(f => f.DataDeInicio).HasColumnName("StrDate")
            .Property(f => f.DataDoTermino).HasColumnName("EndDate")
            .Property(f => f.Descricao).HasColumnName("Rmrks");
    }

    /// <summary>
    /// The holiday whose period holds the date; null when the date is a working day.
    /// </summary>
    public DetalheDoFeriado ObterPorData(string codigoDaTabela, DateTime data)
    {
        var dia = data.Date;
        return ObterSimplesPor(_empresaLogada.CompanyDb,
            f => f.CodigoDaTabelaDeFeriado == codigoDaTabela && f.DataDeInicio <= dia && f.DataDoTermino >= dia);
    }

    public List<DetalheDoFeriado> ObterTodosPor(string codigoDaTabela) =>
        ObterPor(_empresaLogada.CompanyDb, f => f.CodigoDaTabelaDeFeriado == codigoDaTabela);
}
