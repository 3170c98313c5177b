using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.InformacoesDoSistemas;

/// <summary>
/// The SAP installation details of a company database (CINF).
/// </summary>
public class TodasInformacaoDoSistema : Repositorio<InformacaoDoSistema>, ITodasInformacaoDoSistema
{
    public TodasInformacaoDoSistema(IControleDeTransacao controleDeTransacao, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public InformacaoDoSistema ObterInformacaoDoSistema(string bancoDeDados) => ObterSimplesPor(bancoDeDados);
}
