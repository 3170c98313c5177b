/*
 * Creates table OCRD with an integer key and a set of nullable text and boolean columns, unless a
 * table of that name already exists, and drops it on Down.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010400, TransactionBehavior.Default)]
    public class _20260101010400_OCPR_Criacao_de_tabela : Migration
    {
        private const string NomeDaTabela = "OCPR";
        public override void Up()
        {
            // If OCPR already exists, Up returns here without touching it, so an older layout is
            // kept as it is and no columns are added.
            if (Schema.Table(NomeDaTabela).Exists()) return;

            Create
                .Table(NomeDaTabela)
                .WithColumn("CntctCode").AsInt32().PrimaryKey()
                .WithColumn("CardCode").AsString(15).Nullable()
                .WithColumn("FirstName").AsString(50).Nullable()
                .WithColumn("MiddleName").AsString(50).Nullable()
                .WithColumn("LastName").AsString(50).Nullable()
                .WithColumn("U_TX_IdFiscalAut").AsString(32).Nullable()
                .WithColumn("U_EhBeneficPag").AsBoolean().Nullable()
                .WithColumn("E_MailL").AsString(100).Nullable()
                .WithColumn("Tel1").AsString(20).Nullable()
                .WithColumn("Tel2").AsString(20).Nullable()
                .WithColumn("Name").AsString(90).Nullable()
                .WithColumn("Cellolar").AsString(50).Nullable();
        }

        public override void Down()
        {
            // Down drops the table and all of its rows.
            Delete.Table(NomeDaTabela);
        }
    }
}
