/*
 * Creates the NNM1 table for tests and drops it on rollback; each direction checks for the table
 * first, so running Up on an existing table or Down on a missing one does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260923100001, "Criação da Tabela NNM1")]
    public class _20260923100001_NNM1_Criacao_de_Tabela : FluentMigrator.Migration
    {
        private readonly string _nomeDaTabela = "NNM1";
        private readonly string _nomeDaChavePrimaria = "KNNM1_PRIMARY";

        public override void Up()
        {
            if (Schema.Table(_nomeDaTabela).Exists()) return;
                
            // Both key columns share one constraint name, forming a single composite key on
            // ObjectCode plus Series.
            Create.Table(_nomeDaTabela)
                .WithColumn("ObjectCode").AsString(20).PrimaryKey(_nomeDaChavePrimaria)
                .WithColumn("Series").AsInt32().PrimaryKey(_nomeDaChavePrimaria)
                .WithColumn("SeriesName").AsString(8).Nullable()
                .WithColumn("DocSubType").AsString(2).Nullable();
        }

        public override void Down()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            Delete.Table(_nomeDaTabela);
        }
    }
}
