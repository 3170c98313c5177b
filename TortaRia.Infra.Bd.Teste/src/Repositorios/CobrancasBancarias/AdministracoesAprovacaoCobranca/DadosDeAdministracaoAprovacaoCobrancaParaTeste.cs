/*
 * Builds approval-administration domain objects for tests, with defaults of company 1, one
 * signature and a fixed effective date. The insertion method first builds the object through the
 * same factory and then copies its three properties into a dictionary keyed by property name.
 * Because of that, the dictionary and the object always share the same defaults.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.AdministracoesAprovacaoCobranca;

public static class DadosDeAdministracaoAprovacaoCobrancaParaTeste
{
  public static AdministracaoAprovacaoCobranca ObterAdministracaoAprovacaoCobranca(
    int empresaId = 1,
    DateTime? dataVigencia = null,
    int quantidadeAssinaturas = 1
  )
  {
    // Passing null for the date keeps the fixed default, and any supplied date is used as given.
    return new AdministracaoAprovacaoCobranca
    {
      EmpresaId = empresaId,
      DataVigencia = dataVigencia ?? new DateTime(2026, 1, 1),
      QuantidadeAssinaturas = quantidadeAssinaturas
    };
  }

  public static Dictionary<string, object> ObterAdministracaoAprovacaoCobrancaParaInsercao(
    int empresaId = 1,
    DateTime? dataVigencia = null,
    int quantidadeAssinaturas = 1
  )
  {
    var administracaoAprovacaoCobranca = ObterAdministracaoAprovacaoCobranca(
      empresaId,
      dataVigencia,
      quantidadeAssinaturas
    );

    return new()
    {
      [nameof(AdministracaoAprovacaoCobranca.EmpresaId)] = administracaoAprovacaoCobranca.EmpresaId,
      [nameof(AdministracaoAprovacaoCobranca.DataVigencia)] = administracaoAprovacaoCobranca.DataVigencia,
      [nameof(AdministracaoAprovacaoCobranca.QuantidadeAssinaturas)] =
        administracaoAprovacaoCobranca.QuantidadeAssinaturas
    };
  }
}
