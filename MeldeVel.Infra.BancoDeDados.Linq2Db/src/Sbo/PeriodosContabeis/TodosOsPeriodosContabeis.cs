/*
 * Maps OFPR onto PeriodoContabil and returns, from the logged company's database, the posting
 * periods whose status equals the domain's closing-period value.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PeriodosContabeis;

/// <summary>
/// Posting periods of the SAP company (OFPR).
/// </summary>
public class TodosOsPeriodosContabeis : Repositorio<PeriodoContabil>, ITodosOsPeriodosContabeis
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPeriodosContabeis(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // AbsEntry is the key, and F_RefDate and T_RefDate bound the posting dates of each period.
        fluentMappingBuilder.Entity<PeriodoContabil>()
            .HasTableName("OFPR")
            .Property(p => p.Id).HasColumnName("AbsEntry").IsPrimaryKey()
            .Property(p => p.Codigo).HasColumnName("Code")
            .Property(p => p.DataInicialDeLancamento).HasColumnName("F_RefDate")
            .Property(p => p.DataFinalDeLancamento).HasColumnName("T_RefDate")
            .Property(p => p.Status).HasColumnName("PeriodStat");
    }

    /// <summary>
    /// The status is compared with PeriodoContabil.StatusPeriodoDeEncerramento, so no period in
    /// that state gives an empty list.
    /// </summary>
    public List<PeriodoContabil> ObterEmEncerramento() =>
        ObterPor(_empresaLogada.CompanyDb, p => p.Status == PeriodoContabil.StatusPeriodoDeEncerramento);
}
