using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;

/// <summary>
/// The formatted searches of SAP written through the Service Layer: the category (OQCN) and the
/// saved query (OUQR) are found by name in the company database and created when missing
/// ("QueryCategories", "UserQueries"); then, for each form, the link of the field to the query
/// (CSHS) is updated when one exists and created otherwise ("FormattedSearches").
/// </summary>
public class TodasAsConsultaFormatadaDoSapSl : Repositorio<ConsultaFormatadaSap>, ITodasAsConsultaFormatadaDoSap
{
    private const int ColunaDoCampo = -1;
    private const int TentativasDeCriacao = 2;

    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodasAsConsultaFormatadaDoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
        _serviceLayerApi = serviceLayerApi;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    public void Incluir(ConsultaFormatadaSap consultaFormatadaSap)
    {
        var serviceLayer = _serviceLayerApi.ObterServiceLayer();

        var categoriaCodigo = Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela<ConsultaFormatadaCategoriaSap>(db)
            .Where(x => x.Nome == consultaFormatadaSap.Categoria).Select(x => (int?)x.Codigo).FirstOrDefault());
        if (categoriaCodigo == null)
            categoriaCodigo = Criar<CategoriaSl>(serviceLayer, "QueryCategories", new { Name = consultaFormatadaSap.Categoria }, x => x.AbsEntry);

        var queryCodigo = Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela<ConsultaFormatadaQuerySap>(db)
            .Where(x => x.Nome == consultaFormatadaSap.Nome && x.CategoriaCodigo == categoriaCodigo).Select(x => (int?)x.Codigo).FirstOrDefault());
        if (queryCodigo == null)
            queryCodigo = Criar<QuerySl>(serviceLayer, "UserQueries",
                new { QueryCategory = categoriaCodigo, QueryDescription = consultaFormatadaSap.Nome, Query = consultaFormatadaSap.QuerySql }, x => x.QueryId);

        consultaFormatadaSap.QueryCodigo = queryCodigo.Value;
        var formularios = consultaFormatadaSap.FormularioIds ?? new List<string> { consultaFormatadaSap.Formulario };
        foreach (var formulario in formularios)
        {
            var consultaSl = new
            {
                FormID = formulario,
                ItemID = consultaFormatadaSap.NomeDoCampo,
                ColumnID = ColunaDoCampo.ToString(),
                Action = "bofsaQuery",
                QueryID = queryCodigo.Value
            };
            var existente = ExecutarComTabela(_empresaDoSapConectada.CompanyDb, tabela => tabela
                .FirstOrDefault(x => x.Formulario == formulario && x.NomeDoCampo == consultaFormatadaSap.NomeDoCampo));
            if (existente != null)
                serviceLayer.Request($"FormattedSearches({existente.Id})").PatchAsync(consultaSl).Wait();
            else
                serviceLayer.Request("FormattedSearches").PostAsync(consultaSl).Wait();
        }
    }

    /// <summary>
    /// Posts a new category or query; an answer with id 0 is not a usable key, so the post is made
    /// once more before giving up.
    /// </summary>
    private static int Criar<T>(B1SLayer.SLConnection serviceLayer, string recurso, object corpo, System.Func<T, int> obterId)
    {
        var id = 0;
        for (var tentativa = 0; tentativa < TentativasDeCriacao && id == 0; tentativa++)
        {
            var resultado = serviceLayer.Request(recurso).PostAsync<T>(corpo);
            resultado.Wait();
            id = resultado.Result == null ? 0 : obterId(resultado.Result);
        }
        if (id == 0)
            throw new System.Exception($"O Service Layer não devolveu o código de {recurso}.");
        return id;
    }

    private sealed class CategoriaSl
    {
        public int AbsEntry { get; set; }
    }

    private sealed class QuerySl
    {
        public int QueryId { get; set; }
    }
}
