/*
 * Creates two tables when migration 20260924100005 is applied and drops them on rollback, with the
 * same guarded create and drop steps as the previous migration. Unlike those Code-keyed tables,
 * each of these is keyed by an integer column, and all other columns are nullable text. Up creates
 * the two tables in order, and Down drops them in reverse. Each step skips a table that already
 * exists or is already gone.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260924_100005, TransactionBehavior.Default)]
    public class _20260924100005_SKL25NFE_SKILL_NOFSNFSE001_Criacao_Das_Tabelas : Migration
    {
        private readonly string _nomeDaTabelaDeNfe = "@SKL25NFE";
        private readonly string _nomeDaTabelaDeNfse = "@SKILL_NOFSNFSE001";

        public override void Up()
        {
            CriarTabelaDeNfe();
            CriarTabelaDeNfse();
        }

        public override void Down()
        {
            RemoverTabelaSeExistir(_nomeDaTabelaDeNfse);
            RemoverTabelaSeExistir(_nomeDaTabelaDeNfe);
        }

        private void CriarTabelaDeNfe()
        {
            // An existing table is kept as it is, and its columns are not checked against this
            // layout.
            if (Schema.Table(_nomeDaTabelaDeNfe).Exists()) return;
            Create.Table(_nomeDaTabelaDeNfe)
                  .WithColumn("U_DocEntry").AsInt32().PrimaryKey()
                  .WithColumn("U_tipoDocumento").AsString(2).Nullable()
                  .WithColumn("U_ChaveAcesso").AsString(44).Nullable()
                  .WithColumn("U_inStatus").AsString(10).Nullable()
                  .WithColumn("U_ProtAut").AsString(254).Nullable()
                  .WithColumn("U_cdErro").AsString(10).Nullable();
        }

        private void CriarTabelaDeNfse()
        {
            if (Schema.Table(_nomeDaTabelaDeNfse).Exists()) return;
            // U_HoraEmiss is a 10-character string, not a date or time column, so any time value
            // is stored as text.
            Create.Table(_nomeDaTabelaDeNfse)
                  .WithColumn("U_NrDocEntry").AsInt32().PrimaryKey()
                  .WithColumn("U_NrRetNFSE").AsString(100).Nullable()
                  .WithColumn("U_CdStatus").AsString(10).Nullable()
                  .WithColumn("U_CdProtocoloNFSE").AsString(50).Nullable()
                  .WithColumn("U_NrNFSE").AsString(50).Nullable()
                  .WithColumn("U_NrRPS").AsString(50).Nullable()
                  .WithColumn("U_HoraEmiss").AsString(10).Nullable();
        }

        private void RemoverTabelaSeExistir(string nomeDaTabela)
        {
            // For a table that is missing, this does nothing, so Down also works after a partial
            // Up.
            if (!Schema.Table(nomeDaTabela).Exists()) return;
            Delete.Table(nomeDaTabela);
        }
    }
}
