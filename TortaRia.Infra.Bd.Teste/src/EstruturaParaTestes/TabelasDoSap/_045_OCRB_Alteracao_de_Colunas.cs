/*
 * Migration 45 adds two nullable text columns to OCRB and removes them on rollback. When the table
 * is absent, neither direction does anything.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(45L)]
public class _045_OCRB_Alteracao_de_Colunas : Migration
{
  private readonly string _nomeDaTabela = "OCRB";

  public override void Up()
  {
    if (!Schema.Table(_nomeDaTabela).Exists()) return;

    // U_TipoConta stands for the pair: if it is present, neither column is added.
    if (Schema.Table(_nomeDaTabela).Column("U_TipoConta").Exists()) return;

    Alter.Table(_nomeDaTabela).AddColumn("U_TipoConta").AsString(2).Nullable().AddColumn("U_ChavePix").AsString(100).Nullable();
  }

  public override void Down()
  {
    if (!Schema.Table(_nomeDaTabela).Exists()) return;
    
    // Rollback uses the same marker, so both deletes run only when U_TipoConta exists.
    if(!Schema.Table(_nomeDaTabela).Column("U_TipoConta").Exists())return;

    Delete.Column("U_TipoConta").FromTable(_nomeDaTabela);

    Delete.Column("U_ChavePix").FromTable(_nomeDaTabela);
  }
}
