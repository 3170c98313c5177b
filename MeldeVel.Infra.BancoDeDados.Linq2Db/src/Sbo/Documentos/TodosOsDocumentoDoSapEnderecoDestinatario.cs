using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// Ship-to addresses of the SAP documents, kept in the tax extension table of each document type
/// (OPCH -> PCH12, ORPC -> RPC12, ...).
/// </summary>
public class TodosOsDocumentoDoSapEnderecoDestinatario : Repositorio<DocumentoDoSapEnderecoDestinatario>, ITodosOsDocumentoDoSapEnderecoDestinatario
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDocumentoDoSapEnderecoDestinatario(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public DocumentoDoSapEnderecoDestinatario ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        ObterPor(empresaLocal, new List<IdDoDocumento> { idDoDocumento }).FirstOrDefault();

    /// <summary>
    /// An empty list builds no query, and the filter on it throws ArgumentNullException.
    /// </summary>
    public List<DocumentoDoSapEnderecoDestinatario> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        var tipos = idsDosDocumentos.Select(id => id.TipoDoDocumento).ToList();
        var documentosIds = idsDosDocumentos.Select(id => id.DocumentoId).ToList();

        return Executar(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, db =>
            ObterQueryEnderecoDocumento(empresaLocal, db, tipos)
                .Where(e => documentosIds.Contains(e.DocumentoId))
                .ToList()
                .Where(e => idsDosDocumentos.Any(id => id.DocumentoId == e.DocumentoId && id.TipoDoDocumento == e.TipoDocumento))
                .ToList());
    }

    /// <summary>
    /// The addresses of every document of the given types, one table a type joined with UNION ALL;
    /// null when no type is given.
    /// </summary>
    public IQueryable<DocumentoDoSapEnderecoDestinatario> ObterQueryEnderecoDocumento(EmpresaLocal empresaLocal, DataConnection db, List<int> tiposDeDocumento)
    {
        IQueryable<DocumentoDoSapEnderecoDestinatario> query = null;

        foreach (var tipo in tiposDeDocumento.Distinct())
        {
            var tabela = ObterTabela(db).TableName(ObterTabelaDeEndereco(tipo));
            query = query == null ? tabela : query.Concat(tabela);
        }

        return query;
    }

    internal static string ObterTabelaDeEndereco(int tipoDeDocumento) =>
        TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(tipoDeDocumento).Substring(1) + "12";
}
