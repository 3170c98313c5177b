/*
 * Adds the nullable 50-character column SwiftNum to table ODSC, and removes it on rollback.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010700, TransactionBehavior.Default)]
    public class _20260101010700_ODSC_Criacao_Campo_SwiftNum : Migration
    {
        private const string Tabela = "ODSC";
        private const string Coluna = "SwiftNum";

        public override void Up()
        {
            // The check makes Up a no-op when SwiftNum already exists.
            if (!Schema.Table(Tabela).Column(Coluna).Exists())
                Alter.Table(Tabela).AddColumn(Coluna).AsString(50).Nullable();
        }

        public override void Down()
        {
            if (Schema.Table(Tabela).Column(Coluna).Exists())
                Delete.Column(Coluna).FromTable(Tabela);
        }
    }
}
