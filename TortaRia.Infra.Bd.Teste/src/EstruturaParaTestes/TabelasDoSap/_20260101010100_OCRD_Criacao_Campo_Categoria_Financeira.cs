/*
 * Adds a nullable text column of up to 50 characters, U_IB_Categ_Fin, to table OCRD, and drops it
 * again on rollback.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// FluentMigrator runs migrations in ascending version order, so this number decides where the
    /// column change falls relative to the other migrations.
    /// </summary>
    [Migration(20260101010100, TransactionBehavior.Default)]
    public class _20260101010100_OCRD_Criacao_Campo_Categoria_Financeira : Migration
    {
        private const string NomeDaTabela = "OCRD";
        private const string NomeDaColuna = "U_IB_Categ_Fin";

        public override void Up()
        {
            // The existence check lets Up run against a table that already has the column without
            // failing.
            if (!Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Alter.Table(NomeDaTabela).AddColumn(NomeDaColuna).AsString(50).Nullable();
        }

        public override void Down()
        {
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Delete.Column(NomeDaColuna).FromTable(NomeDaTabela);
        }
    }
}
