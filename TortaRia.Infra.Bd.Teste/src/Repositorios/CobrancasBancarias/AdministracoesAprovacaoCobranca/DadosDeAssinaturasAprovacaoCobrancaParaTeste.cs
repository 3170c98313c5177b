/*
 * Builds sample signature rows for database tests. ObterAssinatura fills the mapped entity, and
 * ObterAssinaturaParaInsercao turns that same entity into a column-to-value dictionary for an
 * insert, so both forms match for the same arguments.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.AdministracoesAprovacaoCobranca;

/// <summary>
/// Sample signature rows; by default user "ana" signs document "DOC1".
/// </summary>
public static class DadosDeAssinaturasAprovacaoCobrancaParaTeste
{
  public static AssinaturasAprovacaoCobranca ObterAssinatura(
    string usuario = "ana",
    string documentoId = "DOC1",
    DateTime? dataAssinatura = null
  )
  {
    // A null date falls back to one fixed date, so every call without a date yields the same row.
    return new AssinaturasAprovacaoCobranca
    {
      Usuario = usuario,
      DocumentoId = documentoId,
      DataAssinatura = dataAssinatura ?? new DateTime(2026, 8, 1)
    };
  }

  /// <summary>
  /// Column keys follow the mapping member names through nameof.
  /// </summary>
  public static Dictionary<string, object> ObterAssinaturaParaInsercao(
    string usuario = "ana",
    string documentoId = "DOC1",
    DateTime? dataAssinatura = null
  )
  {
    // Going through ObterAssinatura carries its date fallback into the insert values too.
    var assinatura = ObterAssinatura(usuario, documentoId, dataAssinatura);
    return new()
    {
      [nameof(AssinaturasAprovacaoCobranca.Usuario)] = assinatura.Usuario,
      [nameof(AssinaturasAprovacaoCobranca.DocumentoId)] = assinatura.DocumentoId,
      [nameof(AssinaturasAprovacaoCobranca.DataAssinatura)] = assinatura.DataAssinatura
    };
  }
}
