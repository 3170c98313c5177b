using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.SequenciaDocumento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SequenciaDocumento;

/// <summary>
/// The invoice number sequences of SAP (NFN1), in the logged-in company database unless the local
/// company names another.
/// </summary>
public class TodosOsSboSequenciaNotaFiscal : Repositorio<SboSequenciaNotaFiscal>, ITodosOsSboSequenciaNotaFiscal
{
    /// <summary>
    /// The cancellation sequence, which a new invoice never takes.
    /// </summary>
    private const int CodigoDaSequenciaDeCancelamento = 1;

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboSequenciaNotaFiscal(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboSequenciaNotaFiscal> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    public List<SboSequenciaNotaFiscal> ObterPor(string modeloId) => ObterPor(_empresaLogada.CompanyDb, s => s.ModeloId == modeloId);

    public SboSequenciaNotaFiscal ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Codigo == codigo);

    /// <summary>
    /// The sequences whose model is the model id, or the document model code when a model (ONFM)
    /// of that code exists; the cancellation sequence is left out.
    /// </summary>
    public List<SboSequenciaNotaFiscal> ObterTodasPor(string modeloId, string codigoModeloDocumento, IEmpresaLocal empresaLocal = null)
    {
        var bancoDeDados = string.IsNullOrEmpty(empresaLocal?.BancoDeDados) ? _empresaLogada.CompanyDb : empresaLocal.BancoDeDados;
        return Executar(bancoDeDados, db =>
        {
            var modelos = ObterTabela<ModeloDoDocumentoSap>(db);
            return ObterTabela(db)
                .Where(s => s.Codigo != CodigoDaSequenciaDeCancelamento
                            && (s.ModeloId == modeloId
                                || (s.ModeloId == codigoModeloDocumento && modelos.Any(m => m.Codigo == codigoModeloDocumento))))
                .OrderBy(s => s.Codigo)
                .ToList();
        });
    }
}
