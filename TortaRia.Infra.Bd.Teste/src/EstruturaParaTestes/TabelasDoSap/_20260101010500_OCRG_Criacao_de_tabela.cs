/*
 * Creates table OCRG, holding an integer GroupCode key and a nullable name of up to 100
 * characters, unless the table exists, and drops it on Down.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010500, TransactionBehavior.Default)]
    public class _20260101010500_OCRG_Criacao_de_tabela : Migration
    {
        private const string NomeDaTabela = "OCRG";
        public override void Up()
        {
            // The early return skips creation when OCRG is already present.
            if (Schema.Table(NomeDaTabela).Exists()) return;

            Create
                .Table(NomeDaTabela)
                .WithColumn("GroupCode").AsInt32().PrimaryKey()
                .WithColumn("GroupName").AsString(100).Nullable()
                ;
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabela);
        }
    }
}
