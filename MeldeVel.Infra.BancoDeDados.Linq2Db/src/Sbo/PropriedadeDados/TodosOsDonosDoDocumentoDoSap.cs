/*
 * Reads the owner code of documents that are given as pairs of document type and entry id. It
 * builds one SELECT per document type and joins them with UNION ALL into a single raw SQL query.
 * Only types in TiposDeDocumentoComDono with a positive id are queried, and when none are left
 * ObterPor returns an empty list without running any SQL. Each table gets the NOLOCK hint on SQL
 * Server and no hint on HANA.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PropriedadeDados;

public class TodosOsDonosDoDocumentoDoSap : Repositorio<DonoDoDocumentoDoSap>, ITodosOsDonosDoDocumentoDoSap
{
    /// <summary>
    /// The hint is appended directly after the quoted table name, so it starts with a space.
    /// </summary>
    private const string HintDeLeituraSqlServer = " With(NOLOCK)";

    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;

    /// <summary>
    /// Ids whose type is not in this list are dropped before any SQL is built.
    /// </summary>
    private static readonly List<int> TiposDeDocumentoComDono = new() {
        18,
        19,
        204
    };

    public TodosOsDonosDoDocumentoDoSap(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    { }

    public List<DonoDoDocumentoDoSap> ObterPor(List<IdDoDocumento> idsDosDocumentos)
    {
        var hintDeLeitura = _tiposDeConexaoComBancoDeDados.IsHana() ? string.Empty : HintDeLeituraSqlServer;

        var query = ObterQueryDoDonoDoDocumento(idsDosDocumentos, hintDeLeitura);

        // The text is empty when the id list is null, is empty, or has no id that passes the
        // filter, because string.Join over zero queries gives an empty string.
        if (string.IsNullOrEmpty(query))
        {
            return new List<DonoDoDocumentoDoSap>();
        }

        return this.Executar(_empresaLogada.CompanyDb, db => db.Query<DonoDoDocumentoDoSap>(query).ToList());
    }

    private static string ObterQueryDoDonoDoDocumento(List<IdDoDocumento> idsDosDocumentos, string hintDeLeitura)
    {
        if (idsDosDocumentos == null)
        {
            return string.Empty;
        }

        // Example: ids (18,5), (18,5), (19,7), (13,2) and (18,0) produce two SELECTs. The first is
        // type 18 with IN (5), because Distinct removes the repeated 5, and the second is type 19
        // with IN (7). Type 13 is not in the list and id 0 is not positive, so both are dropped.
        var consultas = idsDosDocumentos.Where(id => TiposDeDocumentoComDono.Contains(id.TipoDoDocumento) && id.DocumentoId > 0)
                                        .GroupBy(id => id.TipoDoDocumento)
                                        .Select(documentosDoTipo => ObterConsultaPorTipoDeDocumento(
                                            documentosDoTipo.Key,
                                            documentosDoTipo.Select(id => id.DocumentoId).Distinct().ToList(),
                                            hintDeLeitura))
                                        .ToList();

        return string.Join(" UNION ALL ", consultas);
    }

    private static string ObterConsultaPorTipoDeDocumento(int tipoDoDocumento, List<int> documentos, string hintDeLeitura)
    {
        // COALESCE reports a document with a null OwnerCode as owner 0. The ids are ints, so the
        // IN list is only digits and commas, for example IN (5,9). The aliases must match the
        // properties of DonoDoDocumentoDoSap.
        var nomeDaTabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(tipoDoDocumento);
        return $@"SELECT {tipoDoDocumento} AS ""TipoDoDocumento"",
                             ""DocEntry"" AS ""DocumentoId"",
                             COALESCE(""OwnerCode"", 0) AS ""DonoTitular""
                      FROM ""{nomeDaTabela}""{hintDeLeitura}
                      WHERE ""DocEntry"" IN ({string.Join(",", documentos)})";
    }
}
