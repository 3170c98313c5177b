/*
 * Reads the attachments-folder record from the logged company's database through the repository
 * base, adding nothing to its mapping.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;

/// <summary>
/// The attachments folder that the company sets in SAP (OADP.AttachPath), in the company database.
/// </summary>
public class TodosOsDiretorioAnexo : Repositorio<DiretorioAnexo>, ITodosOsDiretorioAnexo
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDiretorioAnexo(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// No predicate is passed, so the choice among rows is left to ObterSimplesPor, and the
    /// database is always the logged company's.
    /// </summary>
    public DiretorioAnexo Obter() => ObterSimplesPor(_empresaLogada.CompanyDb);
}
