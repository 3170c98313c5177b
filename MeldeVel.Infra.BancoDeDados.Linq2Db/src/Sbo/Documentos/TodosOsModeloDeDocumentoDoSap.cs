/*
 * Reads ModeloDoDocumentoSap records from a named database, defaulting to the logged-in company's
 * CompanyDb when none is passed. ObterPor fetches a single model by ModeloId through the base
 * ObterSimplesPor. ObterTodosPor fetches the rest through the base ObterPor.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

public class TodosOsModeloDeDocumentoDoSap : Repositorio<ModeloDoDocumentoSap>, ITodosOsModeloDeDocumentoDoSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsModeloDeDocumentoDoSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public ModeloDoDocumentoSap ObterPor(int modeloId, string? bancoDeDados = null)
    {
        return ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb!, s => s.ModeloId == modeloId);
    }

    public List<ModeloDoDocumentoSap> ObterTodosPor(string? bancoDeDados = null)
    {
        // Only ModeloId values above zero are fetched. The ascending sort by ModeloId happens in
        // memory after the query returns.
        var modelosCommAusencia = ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb!, s => s.ModeloId > 0);

        return modelosCommAusencia.OrderBy(x=>x.ModeloId).ToList();
    }
}
