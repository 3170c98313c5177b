using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Document types attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoTipoDeDocumento : Repositorio<VisaoFluxoTipoDeDocumento>, ITodosOsVisaoFluxoTipoDeDocumento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoTipoDeDocumento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns only the rows of the given view. An id with no rows yields an empty list.
    /// </summary>
    public List<VisaoFluxoTipoDeDocumento> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoTipoDeDocumento>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos)
    {
        Incluir(_empresaLogada.CompanyDb, visaoFluxoTipoDeDocumentos.ToArray());
    }

    public void Atualizar(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos)
    {
        Atualizar(_empresaLogada.CompanyDb, visaoFluxoTipoDeDocumentos.ToArray());
    }

    public void Remover(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos)
    {
        Remover(_empresaLogada.CompanyDb, visaoFluxoTipoDeDocumentos.ToArray());
    }

    /// <summary>
    /// The SAP document types a view can be filtered by: one entry per object type of
    /// ObjetoDeDocumentoEnum (one of its names), leaving out oNone.
    /// </summary>
    public List<ObjetoDeDocumento> ObterTodos()
    {
        return Enum.GetValues(typeof(ObjetoDeDocumentoEnum)).Cast<ObjetoDeDocumentoEnum>()
            .Where(t => t != ObjetoDeDocumentoEnum.oNone)
            .Distinct()
            .Select(t => new ObjetoDeDocumento { Codigo = (int)t, Descricao = t.ToString() })
            .ToList();
    }
}
