/*
 * Returns the SAP installation record of a company database through the base ObterSimplesPor,
 * defaulting to the connected company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.InformacoesDoSistemas;

/// <summary>
/// The SAP installation details of a company database (CINF); with no database given, those of
/// the connected company.
/// </summary>
public class TodasInformacaoDoSistema : Repositorio<InformacaoDoSistema>, ITodasInformacaoDoSistema
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodasInformacaoDoSistema(IControleDeTransacao controleDeTransacao, MapeamentoCache mapeamentoCache,
        IEmpresaDoSapConectada empresaDoSapConectada)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only null falls back to the connected company's database; an empty string is passed on as a
    /// database name.
    /// </summary>
    public InformacaoDoSistema ObterInformacaoDoSistema(string bancoDeDados) => ObterSimplesPor(bancoDeDados ?? _empresaDoSapConectada.CompanyDb);
}
