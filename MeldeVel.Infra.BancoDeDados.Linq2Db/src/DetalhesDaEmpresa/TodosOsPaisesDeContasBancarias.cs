/*
 * Lists the countries of table OCRY in the logged-in company's database, with Code mapped as the
 * key and Name mapped to Nome.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;

/// <summary>
/// The countries a bank account may belong to: the countries of SAP (OCRY).
/// </summary>
public class TodosOsPaisesDeContasBancarias : Repositorio<Pais>, ITodosOsPaisesDeContasBancarias
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPaisesDeContasBancarias(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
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
    /// The sort runs in memory after every row has been loaded. It orders by Nome with the default
    /// string comparer, so a row with a null Nome comes first.
    /// </summary>
    public List<Pais> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb).OrderBy(p => p.Nome).ToList();
}
