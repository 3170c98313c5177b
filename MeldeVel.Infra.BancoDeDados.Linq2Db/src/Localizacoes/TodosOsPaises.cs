/*
 * Countries are always read from the logged company's database. It is the only repository here
 * whose fluent mapping is filled in: Pais maps to table OCRY, with Codigo on column Code as the
 * key and Nome on column Name.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Localizacoes;

/// <summary>
/// The countries of SAP (OCRY).
/// </summary>
public class TodosOsPaises : Repositorio<Pais>, ITodosOsPaises
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPaises(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Pais>()
            .HasTableName("OCRY")
            .Property(p => p.Codigo).HasColumnName("Code").IsPrimaryKey()
            .Property(p => p.Nome).HasColumnName("Name");
    }

    /// <summary>
    /// The base loads every row, and this line then sorts them by Nome in memory.
    /// </summary>
    public List<Pais> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb).OrderBy(p => p.Nome).ToList();

    public Pais ObterPor(string codigoDoPais) => ObterSimplesPor(_empresaLogada.CompanyDb, p => p.Codigo == codigoDoPais);
}
