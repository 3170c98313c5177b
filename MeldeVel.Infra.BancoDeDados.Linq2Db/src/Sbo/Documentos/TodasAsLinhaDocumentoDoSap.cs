using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// Lines of the SAP documents, kept in the line table of each document type (OPCH -> PCH1,
/// ORPC -> RPC1, ...).
/// </summary>
public class TodasAsLinhaDocumentoDoSap : Repositorio<LinhaDocumentoDoSap>, ITodasAsLinhaDocumentoDoSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsLinhaDocumentoDoSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The lines of the given documents, one table a document type joined with UNION ALL; no id
    /// gives no line.
    /// </summary>
    public List<LinhaDocumentoDoSap> ObterPor(List<IdDoDocumento> idsDosDocumentos)
    {
        if (idsDosDocumentos == null || !idsDosDocumentos.Any())
            return new List<LinhaDocumentoDoSap>();

        return Executar(_empresaLogada.CompanyDb, db =>
        {
            IQueryable<LinhaDocumentoDoSap> query = null;

            foreach (var documentosDoTipo in idsDosDocumentos.GroupBy(id => id.TipoDoDocumento))
            {
                var documentosIds = documentosDoTipo.Select(id => id.DocumentoId).ToList();
                var linhas = ObterTabela(db)
                    .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(documentosDoTipo.Key).Substring(1) + "1")
                    .Where(l => documentosIds.Contains(l.DocumentoId));
                query = query == null ? linhas : query.Concat(linhas);
            }

            return query.ToList();
        });
    }
}
