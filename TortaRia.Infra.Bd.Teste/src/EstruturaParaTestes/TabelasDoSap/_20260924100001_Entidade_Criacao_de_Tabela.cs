/*
 * Creates the Entidade test fixture table, with an integer ID primary key and nullable company
 * identification columns, and drops it on rollback. Both directions check for the table first, so
 * either can run where it already exists or is already gone.
 */
using System;
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap {

    /// <summary>
    /// This version number directly follows the INV6 column migration, so it is applied right after
    /// it.
    /// </summary>
    [Migration(20260924100001, TransactionBehavior.Default)]
    public class _20260924100001_Entidade_Criacao_de_Tabela : Migration {

        private readonly string _nomeDaTabela = "Entidade";

        public override void Up() {
            // An existing Entidade table is kept as it is, even if its columns differ from the
            // ones below.
            if (Schema.Table(_nomeDaTabela).Exists()) return;

            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey()
                .WithColumn("RazaoSocial").AsString(60).Nullable()
                .WithColumn("NomeFantasia").AsString(60).Nullable()
                .WithColumn("CNPJ").AsString(18).Nullable()
                .WithColumn("IE").AsString(14).Nullable()
                .WithColumn("IM").AsString(50).Nullable()
                .WithColumn("CompanyDb").AsString(50).Nullable()
                .WithColumn("MatrizConsolidadora").AsInt32().Nullable()
                .WithColumn("PrjCode").AsString(20).Nullable();
        }

        public override void Down() {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            Delete.Table(_nomeDaTabela);
        }
    }
}
