/*
 * Builds administration-approval row objects for database tests, with defaults of id 10, user
 * "ana" and limit 1000 that any argument can override. The insertion variant builds the same row
 * first and copies its three values into a dictionary, so the object and the dictionary always
 * agree on their values.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.AdministracoesAprovacaoCobranca;

public static class DadosDeAdministracaoAprovacaoCobrancaLinhaParaTeste
{
  public static AdministracaoAprovacaoCobrancaLinha ObterLinha(
    int admAprovacaoCobrancaId = 10,
    string usuario = "ana",
    decimal valorLimite = 1000
  )
  {
    return new AdministracaoAprovacaoCobrancaLinha
    {
      AdmAprovacaoCobrancaId = admAprovacaoCobrancaId,
      Usuario = usuario,
      ValorLimite = valorLimite
    };
  }

  public static Dictionary<string, object> ObterLinhaParaInsercao(
    int admAprovacaoCobrancaId = 10,
    string usuario = "ana",
    decimal valorLimite = 1000
  )
  {
    var linha = ObterLinha(admAprovacaoCobrancaId, usuario, valorLimite);
    // The keys come from nameof, so renaming a row property also renames the column key used for
    // insertion.
    return new()
    {
      [nameof(AdministracaoAprovacaoCobrancaLinha.AdmAprovacaoCobrancaId)] = linha.AdmAprovacaoCobrancaId,
      [nameof(AdministracaoAprovacaoCobrancaLinha.Usuario)] = linha.Usuario,
      [nameof(AdministracaoAprovacaoCobrancaLinha.ValorLimite)] = linha.ValorLimite
    };
  }
}
