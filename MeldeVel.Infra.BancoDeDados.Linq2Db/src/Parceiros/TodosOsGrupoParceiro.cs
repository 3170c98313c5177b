/*
 * Reads all business partner groups from OCRG, code and name, from the given database or, when the
 * name is null, the logged company's.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// Business partner groups of the SAP company (OCRG).
/// </summary>
public class TodosOsGrupoParceiro : Repositorio<GrupoParceiro>, ITodosOsGrupoParceiro
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsGrupoParceiro(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<GrupoParceiro>()
            .HasTableName("OCRG")
            .Property(p => p.Codigo).HasColumnName("GroupCode").IsPrimaryKey()
            .Property(p => p.Nome).HasColumnName("GroupName");
    }

    /// <summary>
    /// The base prefix sends the call to the repository's read. Without it, the call would come
    /// back into this method, which has the same name and also takes a string.
    /// </summary>
    public List<GrupoParceiro> ObterTodos(string bancoDeDados = null) => base.ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);
}
