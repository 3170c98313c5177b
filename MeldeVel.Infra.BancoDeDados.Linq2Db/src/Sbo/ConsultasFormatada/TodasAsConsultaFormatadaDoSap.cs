using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;

/// <summary>
/// The formatted searches of SAP written through the DI API: the category (OQCN) and the saved
/// query (OUQR) are found by name in the company database and added when missing; then, for each
/// form, the link of the field to the query (CSHS) is updated when one exists and added otherwise.
/// A refusal of SAP stops the flow with SAP's own message.
/// </summary>
public class TodasAsConsultaFormatadaDoSap : Repositorio<ConsultaFormatadaSap>, ITodasAsConsultaFormatadaDoSap
{
    private const string ColunaDoCampo = "-1";

    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodasAsConsultaFormatadaDoSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    public void Incluir(ConsultaFormatadaSap consultaFormatadaSap)
    {
        var company = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

        var categoriaCodigo = Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela<ConsultaFormatadaCategoriaSap>(db)
            .Where(x => x.Nome == consultaFormatadaSap.Categoria).Select(x => x.Codigo).FirstOrDefault());
        if (categoriaCodigo == 0)
        {
            var categoria = (QueryCategories)company.GetBusinessObject(BoObjectTypes.oQueryCategories);
            categoria.Name = consultaFormatadaSap.Categoria;
            categoriaCodigo = Adicionar(company, categoria.Add());
        }

        var queryCodigo = Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela<ConsultaFormatadaQuerySap>(db)
            .Where(x => x.Nome == consultaFormatadaSap.Nome && x.CategoriaCodigo == categoriaCodigo).Select(x => x.Codigo).FirstOrDefault());
        if (queryCodigo == 0)
        {
            var query = (UserQueries)company.GetBusinessObject(BoObjectTypes.oUserQueries);
            query.QueryCategory = categoriaCodigo;
            query.QueryDescription = consultaFormatadaSap.Nome;
            query.Query = consultaFormatadaSap.QuerySql;
            queryCodigo = Adicionar(company, query.Add());
        }

        consultaFormatadaSap.QueryCodigo = queryCodigo;
        var formularios = consultaFormatadaSap.FormularioIds ?? new List<string> { consultaFormatadaSap.Formulario };
        foreach (var formulario in formularios)
        {
            var existenteId = ExecutarComTabela(_empresaDoSapConectada.CompanyDb, tabela => tabela
                .Where(x => x.Formulario == formulario && x.NomeDoCampo == consultaFormatadaSap.NomeDoCampo)
                .Select(x => x.Id).FirstOrDefault());
            var consulta = (FormattedSearches)company.GetBusinessObject(BoObjectTypes.oFormattedSearches);
            var existe = existenteId != 0 && consulta.GetByKey(existenteId);
            consulta.FormID = formulario;
            consulta.ItemID = consultaFormatadaSap.NomeDoCampo;
            consulta.ColumnID = ColunaDoCampo;
            consulta.Action = BoFormattedSearchActionEnum.bofsaQuery;
            consulta.QueryID = queryCodigo;
            Adicionar(company, existe ? consulta.Update() : consulta.Add());
        }
    }

    /// <summary>
    /// The key of the object just added, or SAP's error when it refused it.
    /// </summary>
    private static int Adicionar(ICompany company, int retorno)
    {
        if (retorno != 0)
            throw new Exception($"{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}");
        int.TryParse(company.GetNewObjectKey(), out var chave);
        return chave;
    }
}
