/*
 * Creates four tables with FluentMigrator when this migration is applied and drops them when it is
 * rolled back. Up calls one builder per table, and each builder returns early if its table already
 * exists, so a table that is already present is left as it is instead of failing the migration.
 * Each table is keyed by a 50-character string column named Code, and all its other columns are
 * nullable. Down removes the same four tables in reverse creation order and skips any that are
 * absent.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// The underscore is only a digit separator, so the version is 20260924100004, and
    /// FluentMigrator applies it before 20260924100005 in the next class.
    /// </summary>
    [Migration(20260924_100004, TransactionBehavior.Default)]
    public class _20260924100004_LGNFEREF_LGNFEXML_LGNFECONF_LGONFSREF_Criacao_Das_Tabelas: Migration
    {
        /// <summary>
        /// Up and Down both read these names, so creation and removal always target the same
        /// tables.
        /// </summary>
        private readonly string _nomeDaTabelaDeNfe = "@LGNFEREF";
        private readonly string _nomeDaTabelaDeXmlDaNfe = "@LGNFEXML";
        private readonly string _nomeDaTabelaDeConfiguracaoDaNfe = "@LGNFECONF";
        private readonly string _nomeDaTabelaDeNfse = "@LGONFSREF";

        public override void Up()
        {
            CriarTabelaDeNfe();
            CriarTabelaDeXmlDaNfe();
            CriarTabelaDeConfiguracaoDaNfe();
            CriarTabelaDeNfse();
        }

        public override void Down()
        {
            // Reverse of Up: the last table created is the first one removed.
            RemoverTabelaSeExistir(_nomeDaTabelaDeNfse);
            RemoverTabelaSeExistir(_nomeDaTabelaDeConfiguracaoDaNfe);
            RemoverTabelaSeExistir(_nomeDaTabelaDeXmlDaNfe);
            RemoverTabelaSeExistir(_nomeDaTabelaDeNfe);
        }

        private void CriarTabelaDeNfe()
        {
            // An existing table is not compared or altered, so a table under this name with a
            // different layout stays unchanged.
            if (Schema.Table(_nomeDaTabelaDeNfe).Exists()) return;
            // Code is the only required column, so a row needs nothing but its key.
            Create.Table(_nomeDaTabelaDeNfe)
                  .WithColumn("Code").AsString(50).PrimaryKey()
                  .WithColumn("U_CodRet").AsString(10).Nullable()
                  .WithColumn("U_CodStat").AsInt32().Nullable()
                  .WithColumn("U_DocEntry").AsInt32().Nullable()
                  .WithColumn("U_ObjType").AsString(20).Nullable()
                  .WithColumn("U_Model").AsInt32().Nullable()
                  .WithColumn("U_Chave").AsString(44).Nullable()
                  .WithColumn("U_DtaGeracao").AsDateTime().Nullable()
                  .WithColumn("U_Recibo").AsString(50).Nullable()
                  .WithColumn("U_Protocolo").AsString(50).Nullable();
        }

        private void CriarTabelaDeXmlDaNfe()
        {
            if (Schema.Table(_nomeDaTabelaDeXmlDaNfe).Exists()) return;
            // The three XML columns are sized int.MaxValue, which asks for the largest text type
            // the provider offers so whole documents fit.
            Create.Table(_nomeDaTabelaDeXmlDaNfe)
                  .WithColumn("Code").AsString(50).PrimaryKey()
                  .WithColumn("U_DocEntry").AsInt32().Nullable()
                  .WithColumn("U_ObjType").AsString(20).Nullable()
                  .WithColumn("U_XMLNFe").AsString(int.MaxValue).Nullable()
                  .WithColumn("U_XMLRecibo").AsString(int.MaxValue).Nullable()
                  .WithColumn("U_XMLCancelamento").AsString(int.MaxValue).Nullable();
        }
        private void CriarTabelaDeConfiguracaoDaNfe()
        {
            if (Schema.Table(_nomeDaTabelaDeConfiguracaoDaNfe).Exists()) return;
            Create.Table(_nomeDaTabelaDeConfiguracaoDaNfe)
                  .WithColumn("Code").AsString(50).PrimaryKey()
                  .WithColumn("U_PathDANFE").AsString(254).Nullable()
                  .WithColumn("U_PathPDF").AsString(254).Nullable()
                  .WithColumn("U_BPLId").AsInt32().Nullable();
        }
        private void CriarTabelaDeNfse()
        {
            if (Schema.Table(_nomeDaTabelaDeNfse).Exists()) return;
            // U_Chave here allows 100 characters, against 44 for the U_Chave column built in
            // CriarTabelaDeNfe.
            Create.Table(_nomeDaTabelaDeNfse)
                  .WithColumn("Code").AsString(50).PrimaryKey()
                  .WithColumn("U_DocEntry").AsInt32().Nullable()
                  .WithColumn("U_ObjType").AsString(20).Nullable()
                  .WithColumn("U_SerialNFSe").AsString(50).Nullable()
                  .WithColumn("U_Chave").AsString(100).Nullable()
                  .WithColumn("U_SerialRPS").AsString(50).Nullable()
                  .WithColumn("U_LinkNFS").AsString(254).Nullable()
                  .WithColumn("U_CodRet").AsString(10).Nullable()
                  .WithColumn("U_CodStat").AsInt32().Nullable()
                  .WithColumn("U_Model").AsInt32().Nullable()
                  .WithColumn("U_Protocolo").AsString(50).Nullable()
                  .WithColumn("U_DtaProt").AsDateTime().Nullable();
        }

        private void RemoverTabelaSeExistir(string nomeDaTabela)
        {
            // With this guard, Down issues no drop for a table that Up skipped or that is already
            // gone.
            if (!Schema.Table(nomeDaTabela).Exists()) return;
            Delete.Table(nomeDaTabela);
        }
    }
}
