/*
 * Reads every SAP invoice usage, choosing the database on each call.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Utilizacoes;

/// <summary>
/// The invoice usages of SAP (OUSG), in the database of the local company when it has one, else in the logged-in company's.
/// </summary>
public class TodasAsUtilizacaoNotaFiscalSap : Repositorio<UtilizacaoNotaFiscalSap>, ITodasAsUtilizacaoNotaFiscalSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsUtilizacaoNotaFiscalSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<UtilizacaoNotaFiscalSap>()
            .HasTableName("OUSG")
            .Property(u => u.Codigo).HasColumnName("ID").IsPrimaryKey()
            .Property(u => u.Descricao).HasColumnName("Usage");
    }

    /// <summary>
    /// Falls back to the logged-in company when the local company is null or its database name is
    /// null or empty. A local company that names its own database reads from that one.
    /// </summary>
    public List<UtilizacaoNotaFiscalSap> ObterTodas(IEmpresaLocal empresaLocal = null) =>
        ObterTodas(string.IsNullOrEmpty(empresaLocal?.BancoDeDados) ? _empresaLogada.CompanyDb : empresaLocal.BancoDeDados);
}
