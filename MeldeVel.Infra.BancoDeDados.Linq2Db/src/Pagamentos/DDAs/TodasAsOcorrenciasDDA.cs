/*
 * Reads and inserts the incident records of DDA imports, always in the company database that
 * IEmpresaLogada.CompanyDb names when each call is made.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;

/// <summary>
/// Incidents of the DDA file imports (IV_IB_OcorrenciasArquivoDDA), in the company database.
/// </summary>
public class TodasAsOcorrenciasDDA : Repositorio<OcorrenciasDDA>, ITodasAsOcorrenciasDDA
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsOcorrenciasDDA(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Maps the entity to its prefixed table and marks Codigo as the identity primary key, so
    /// inserted incidents get their code from the database.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<OcorrenciasDDA>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasArquivoDDA"))
            .Property(o => o.Codigo).IsPrimaryKey().IsIdentity();
    }

    /// <summary>
    /// Filters on CodigoDda and gives every incident of that DDA title.
    /// </summary>
    public List<OcorrenciasDDA> ObterPor(int codigoDoDda) => ObterPor(_empresaLogada.CompanyDb, o => o.CodigoDda == codigoDoDda);

    public void Incluir(OcorrenciasDDA ocorrencia) => Incluir(_empresaLogada.CompanyDb, ocorrencia);

    /// <summary>
    /// Array overload that hands the whole array to the base repository in one call.
    /// </summary>
    public void Incluir(OcorrenciasDDA[] ocorrencias) => Incluir(_empresaLogada.CompanyDb, ocorrencias);
}
