/*
 * Creates, or brings up to date, a history table whose name comes from a prefixing helper, as a
 * FluentMigrator migration. Up takes one of two paths: if the table already exists, it adds each
 * listed column that is missing and returns; otherwise it creates the whole table in one statement
 * with the same columns. Down drops the table if it exists. The table name is held in a field so
 * Up and Down always work on the same name.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// FluentMigrator orders migrations by this version number and records each applied version, so
    /// Up runs once per database for this number.
    /// </summary>
    [Migration(20260115144002, "Criação da tabela IV_IB_BillOfExchangeHist")]
    public class _20260115144002_Criacao_da_Tabela_BillOfExchangeHist : Migration
    {
        /// <summary>
        /// Both branches define the same columns with the same types, sizes and nullability, so a
        /// database reaches the same shape whichever path runs.
        /// </summary>
        public override void Up()
        {
            // An existing table keeps its rows; only columns the helper reports as missing are
            // added, so running this against a partly built table adds just the gaps.
            if (Schema.Table(_nomeDaTabela).Exists())
            {

                // The null-conditional call means that when the helper returns null, no type, key
                // or nullability is applied for that column and the next column is handled.
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")
                    ?.AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                    .Identity().NotNullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BillOfExchange")
                    ?.AsInt64().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Status")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Situation")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AutoComments")
                    ?.AsString(400).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Comments")
                    ?.AsString(400).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "UserName")
                    ?.AsString(20).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DateCreate")
                    ?.AsDateTime().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocType")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocEntry")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyId")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DataDeEnvio")
                    ?.AsDateTime().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TipoDeAmbiente")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TemplateId")
                    ?.AsInt32().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ErroEnvioEmailTemplate")
                    ?.AsBoolean().Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcorrenciaBanco")
                    ?.AsString(400).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "JsonEnviadoNaApi")
                    ?.AsString(4000).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "JsonRetornoApi")
                    ?.AsString(4000).Nullable();

                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CloudFioriId")
                    ?.AsString(100).Nullable();

                // Returning here is required, because falling through would issue Create.Table for
                // a table that already exists.
                return;
            }

            // The new-table path; any column added, removed or resized here must get the same
            // change in the existing-table branch above, or the two paths will yield different
            // schemas.
            Create.Table(_nomeDaTabela)

                .WithColumn("ID").AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()

                .WithColumn("BillOfExchange").AsInt64().Nullable()

                .WithColumn("Status").AsInt32().Nullable()

                .WithColumn("Situation").AsInt32().Nullable()

                .WithColumn("AutoComments").AsString(400).Nullable()

                .WithColumn("Comments").AsString(400).Nullable()

                .WithColumn("UserName").AsString(20).Nullable()

                .WithColumn("DateCreate").AsDateTime().Nullable()

                .WithColumn("DocType").AsInt32().Nullable()

                .WithColumn("DocEntry").AsInt32().Nullable()

                .WithColumn("CompanyId").AsInt32().Nullable()

                .WithColumn("DataDeEnvio").AsDateTime().Nullable()

                .WithColumn("TipoDeAmbiente").AsInt32().Nullable()

                .WithColumn("TemplateId").AsInt32().Nullable()

                .WithColumn("ErroEnvioEmailTemplate").AsBoolean().Nullable()

                .WithColumn("OcorrenciaBanco").AsString(400).Nullable()

                .WithColumn("JsonEnviadoNaApi").AsString(4000).Nullable()

                .WithColumn("JsonRetornoApi").AsString(4000).Nullable()

                .WithColumn("CloudFioriId").AsString(100).Nullable()

                ;
        }
        /// <summary>
        /// Initialised when the migration object is built, before Up or Down runs, so both methods
        /// see the prefixed name.
        /// </summary>
        readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BillOfExchangeHist");
        public override void Down()
        {
            // The existence check lets rollback run even when the table is absent; when present,
            // the whole table and its rows are dropped, even if Up only added columns to a table
            // that was already there.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
