/*
 * Migration 67 creates ONFM and OSHP and drops both on rollback. ONFM has an integer key and three
 * nullable text columns. OSHP has an integer key and a nullable name.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(67L)]
public class _067_ONFM_OSHP_Criacao_Das_Tabelas : Migration
{
  private readonly string NomeDaTabelaDeModeloDeDocumento = "ONFM";
  private readonly string NomeDaTabelaDeTipoDeTransporte = "OSHP";

  public override void Up()
  {
    CriarTabelaDeModeloDeDocumento();
    CriarTabelaDeTipoDeTransporte();
  }

  private void CriarTabelaDeModeloDeDocumento()
  {
    // Each table is checked on its own. An existing table is skipped, so Up can run on a database
    // that already holds one or both tables.
    if (Schema.Table(NomeDaTabelaDeModeloDeDocumento).Exists()) return;

    Create.Table(NomeDaTabelaDeModeloDeDocumento)
      .WithColumn("AbsEntry").AsInt32().PrimaryKey()
      .WithColumn("NfmCode").AsString(20).Nullable()
      .WithColumn("NfmName").AsString(100).Nullable()
      .WithColumn("NfmDescrip").AsString(254).Nullable();
  }

  private void CriarTabelaDeTipoDeTransporte()
  {
    if (Schema.Table(NomeDaTabelaDeTipoDeTransporte).Exists()) return;

    Create.Table(NomeDaTabelaDeTipoDeTransporte)
      .WithColumn("TrnspCode").AsInt32().PrimaryKey()
      .WithColumn("TrnspName").AsString(30).Nullable();
  }

  /// <summary>
  /// Down drops both tables without checking that they exist. It drops them in the reverse order of
  /// creation.
  /// </summary>
  public override void Down()
  {
    Delete.Table(NomeDaTabelaDeTipoDeTransporte);
    Delete.Table(NomeDaTabelaDeModeloDeDocumento);
  }
}
