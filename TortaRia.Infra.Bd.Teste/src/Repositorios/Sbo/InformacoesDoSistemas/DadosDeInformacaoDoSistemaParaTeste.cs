/*
 * Builds matching test data for the system information: the same installation number either as a
 * domain object or as a column-name-to-value dictionary, both defaulting to one fixed test
 * installation.
 */
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.InformacoesDoSistemas
{
  public static class DadosDeInformacaoDoSistemaParaTeste
  {
    private const string NumeroDaInstalacaoDaEmpresaDeTeste = "0000123456";
    private const string ColunaDoNumeroDaInstalacao = "InstallNo";

    public static InformacaoDoSistema ObterInformacaoDoSistema(
      string numeroDaInstalacao = NumeroDaInstalacaoDaEmpresaDeTeste)
    {
      return new InformacaoDoSistema
      {
        NumeroDaInstalacao = numeroDaInstalacao
      };
    }

    /// <summary>
    /// Holds the same value as ObterInformacaoDoSistema, keyed by column name instead of by
    /// property.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaInformacaoDoSistema(
      string numeroDaInstalacao = NumeroDaInstalacaoDaEmpresaDeTeste)
    {
      return new Dictionary<string, object>
      {
        [ColunaDoNumeroDaInstalacao] = numeroDaInstalacao
      };
    }
  }
}
