/*
 * Brings the Process table to one shape whether or not it already exists in the database. When the
 * table is found, each column is declared one at a time through the CriarCampoSeNaoExiste helper.
 * Otherwise the whole table is created in a single Create.Table expression with the same columns,
 * types, lengths and nullability. The two branches hold duplicate column lists, so any column
 * change must be made in both, or the result will depend on which database the migration runs
 * against. Down removes the table entirely.
 */
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using LinqToDB.Reflection;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// FluentMigrator orders migrations by this numeric version and records it once applied, so Up
    /// runs only against databases that have not yet recorded 20260115153502.
    /// </summary>
    [Migration(20260115153502, "Criação da tabela Process")]
    public class _20260115153502_Criacao_da_Tabela_Process : Migration
    {
        /// <summary>
        /// Single table name used by every schema check, create and delete, and in the key name.
        /// With "Process" the primary key constraint becomes "PK_Process_BatchId".
        /// </summary>
        private readonly string _nomeDaTabela = "Process";

        public override void Up()
        {
            // Checked when Up runs, so the branch is chosen per database: an existing table takes
            // only the per-column path, and a missing one gets a full create.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // Each call uses ?., so when CriarCampoSeNaoExiste returns null, the type, key and
                // nullability calls for that column are skipped. BatchId is the only non-nullable
                // column and carries the named primary key, matching the create branch.
                this
                   .CriarCampoSeNaoExiste(_nomeDaTabela, "BatchId")?.AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_BatchId").NotNullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "CompanyId")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "DocType")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "DocEntry")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "CreateDate")?.AsDateTime().Nullable();
                // The string lengths in this branch (200, 4, 6, 240) must stay equal to those in
                // the create branch below, so that both paths produce the same column sizes.
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "KeyNfe")?.AsString(200).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "StatusId")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "IsManual")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "IsCanceled")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "IsChargeBack")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "IsDisabling")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "DeliveryAddress")?.AsString(200).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "ProtocolNumber")?.AsString(200).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "IsExtemporaneous")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "ModelId")?.AsString(4).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutVersionId")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutVersion")?.AsString(6).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "EmissionTypeId")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "EntidadeRetiradaId")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "DestinoOperacao")?.AsInt32().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "EmailCopia")?.AsString(240).Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "GenerateTagDevolutionIpi")?.AsBoolean().Nullable();
                this
                    .CriarCampoSeNaoExiste(_nomeDaTabela, "NotPrintFooterDisc")?.AsBoolean().Nullable();
            }
            else
            {
                // Builds the table in one fluent chain. Every column except BatchId is nullable,
                // so a row can be inserted with only a BatchId value.
                Create.Table(_nomeDaTabela)

                    .WithColumn("BatchId")
                        .AsInt64()
                        .PrimaryKey("PK_" + _nomeDaTabela + "_BatchId")
                        .NotNullable()
                    .WithColumn("CompanyId")
                        .AsInt32()
                        .Nullable()

                    .WithColumn("DocType")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("DocEntry")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("CreateDate")
                        .AsDateTime()
                        .Nullable()
                    .WithColumn("KeyNfe")
                        .AsString(200)
                        .Nullable()
                    .WithColumn("StatusId")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("IsManual")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("IsCanceled")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("IsChargeBack")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("IsDisabling")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("DeliveryAddress")
                        .AsString(200)
                        .Nullable()
                    .WithColumn("ProtocolNumber")
                        .AsString(200)
                        .Nullable()
                    .WithColumn("IsExtemporaneous")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("ModelId")
                        .AsString(4)
                        .Nullable()
                    .WithColumn("LayoutVersionId")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("LayoutVersion")
                        .AsString(6)
                        .Nullable()
                    .WithColumn("EmissionTypeId")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("EntidadeRetiradaId")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("DestinoOperacao")
                        .AsInt32()
                        .Nullable()
                    .WithColumn("EmailCopia")
                        .AsString(240)
                        .Nullable()
                    .WithColumn("GenerateTagDevolutionIpi")
                        .AsBoolean()
                        .Nullable()
                    .WithColumn("NotPrintFooterDisc")
                        .AsBoolean()
                        .Nullable();

            }
        }

        /// <summary>
        /// Drops the whole table and its rows whenever it exists, whichever branch Up took. The
        /// existence check keeps Down from failing when the table is already gone.
        /// </summary>
        public override void Down()
        {
            if (Schema.Table(_nomeDaTabela).Exists())
                Delete.Table(_nomeDaTabela);
        }
    }
}
