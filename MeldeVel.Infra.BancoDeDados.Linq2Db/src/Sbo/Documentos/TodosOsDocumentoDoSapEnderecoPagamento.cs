using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// Bill-to addresses of the SAP documents, kept in the tax extension table of each document type
/// (OPCH -> PCH12, ORPC -> RPC12, ...).
/// </summary>
public class TodosOsDocumentoDoSapEnderecoPagamento : Repositorio<DocumentoDoSapEnderecoPagamento>, ITodosOsDocumentoDoSapEnderecoPagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDocumentoDoSapEnderecoPagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DocumentoDoSapEnderecoPagamento ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        ObterPor(empresaLocal, new List<IdDoDocumento> { idDoDocumento }).FirstOrDefault();

    /// <summary>
    /// An empty list builds no query, and reading it throws ArgumentNullException.
    /// </summary>
    public List<DocumentoDoSapEnderecoPagamento> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        var tipos = idsDosDocumentos.Select(id => id.TipoDoDocumento).ToList();
        var documentosIds = idsDosDocumentos.Select(id => id.DocumentoId).ToList();

        return Executar(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, db =>
            ObterQueryEnderecoDocumento(empresaLocal, db, tipos, e => documentosIds.Contains(e.DocumentoId))
                .ToList()
                .Where(e => idsDosDocumentos.Any(id => id.DocumentoId == e.DocumentoId && id.TipoDoDocumento == e.TipoDocumento))
                .ToList());
    }

    /// <summary>
    /// The addresses of the documents of the given types that pass the filter (all of them with no
    /// filter), one table a type joined with UNION ALL; null when no type is given.
    /// </summary>
    private IQueryable<DocumentoDoSapEnderecoPagamento> ObterQueryEnderecoDocumento(EmpresaLocal empresaLocal, DataConnection db,
        List<int> tiposDeDocumento, Expression<Func<DocumentoDoSapEnderecoPagamento, bool>> where)
    {
        IQueryable<DocumentoDoSapEnderecoPagamento> query = null;

        foreach (var tipo in tiposDeDocumento.Distinct())
        {
            IQueryable<DocumentoDoSapEnderecoPagamento> tabela = ObterTabela(db)
                .TableName(TodosOsDocumentoDoSapEnderecoDestinatario.ObterTabelaDeEndereco(tipo));
            if (where != null)
                tabela = tabela.Where(where);
            query = query == null ? tabela : query.Concat(tabela);
        }

        return query;
    }
}
