/*
 * Brings the Parameter table, under the name built by PrefixoDeTabela, to one set of columns
 * whether or not the table already exists. Up takes one of two paths: on an existing table it
 * passes each column through CriarCampoSeNaoExiste, and on a missing table it creates the whole
 * table in one Create.Table chain. Both paths list the same columns with the same types, lengths
 * and nullability, so a column added or changed in one must be mirrored in the other. Down drops
 * the table behind an existence check.
 */
using FluentMigrator;
using System;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// FluentMigrator orders migrations by this version number and records it once applied, so it
    /// must stay unique among the project's migrations; the string is only a description.
    /// </summary>
    [Migration(20260115144405, "Criação da tabela IV_IB_Parameter")]
    public class _20260115144405_Criacao_da_Tabela_Parameter : Migration
    {
        /// <summary>
        /// Computed once per instance so Up and Down both work on the same prefixed table name.
        /// </summary>
        private readonly string _nomeDaTabela = PrefixoDeTabela("Parameter");
        public override void Up()
        {
            // Checking first lets Up cope with a table that is already there instead of failing on
            // a duplicate create.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // The ?. runs the type, key, identity and nullability chain only when the helper
                // returns a builder; when it returns null, no definition is made for that column.
                // Every line below follows the same pattern.
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Computer")?.AsString(100).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyID")?.AsInt32().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "UserName")?.AsString(100).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AutoCreateBOE")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AutoPrintBOE")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ProceNoShowDocPrintedssError")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NoShowPrinterBox")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PrinterDocument")?.AsString(200).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PrinterBOE")?.AsString(200).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ModelID")?.AsInt32().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "SeriesStr")?.AsString(100).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PrjCode")?.AsString(100).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PrintDanfe")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NrPrintBoe")?.AsInt32().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NrPrintDanfe")?.AsInt32().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NaoExibirParcelaNaoGeradaBoleto")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NaoExigirNomeArquivoExportacaoEmLote")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ListarSomenteNotasFormaDePagamentoBoleto")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ExibirParcelas")?.AsBoolean().Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "EnviarWhatsAppNfeNfse")?.AsBoolean().Nullable();
            }
            else
            {
                // Fresh-table path: it must declare exactly the columns of the branch above, with
                // matching types, lengths and nullability, or databases built by the two paths
                // will differ.
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                    .WithColumn("Computer").AsString(100).Nullable()
                    .WithColumn("CompanyID").AsInt32().Nullable()
                    .WithColumn("UserName").AsString(100).Nullable()
                    .WithColumn("AutoCreateBOE").AsBoolean().Nullable()
                    .WithColumn("AutoPrintBOE").AsBoolean().Nullable()
                    .WithColumn("ProceNoShowDocPrintedssError").AsBoolean().Nullable()
                    .WithColumn("NoShowPrinterBox").AsBoolean().Nullable()
                    .WithColumn("PrinterDocument").AsString(200).Nullable()
                    .WithColumn("PrinterBOE").AsString(200).Nullable()
                    .WithColumn("ModelID").AsInt32().Nullable()
                    .WithColumn("SeriesStr").AsString(100).Nullable()
                    .WithColumn("PrjCode").AsString(100).Nullable()
                    .WithColumn("PrintDanfe").AsBoolean().Nullable()
                    .WithColumn("NrPrintBoe").AsInt32().Nullable()
                    .WithColumn("NrPrintDanfe").AsInt32().Nullable()
                    .WithColumn("NaoExibirParcelaNaoGeradaBoleto").AsBoolean().Nullable()
                    .WithColumn("NaoExigirNomeArquivoExportacaoEmLote").AsBoolean().Nullable()
                    .WithColumn("ListarSomenteNotasFormaDePagamentoBoleto").AsBoolean().Nullable()
                    .WithColumn("ExibirParcelas").AsBoolean().Nullable()
                    .WithColumn("EnviarWhatsAppNfeNfse").AsBoolean().Nullable();
            }
        }

        public override void Down()
        {
            // Guarded so a rollback does not fail when the table is already gone. Deleting removes
            // the whole table and its rows, not only the columns Up added.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
