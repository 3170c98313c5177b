/*
 * Defines the FluentMigrator step for the reason table of the bank return configuration, following
 * the same two paths as the step versioned 20260115152002. An existing table gets each of its
 * eight columns through CriarCampoSeNaoExiste, and a missing one is created whole. Because its
 * version number is higher, FluentMigrator runs it after that step.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    [Migration(20260115152003, "Criação da tabela IV_IB_ReturnOfBankConfigurationReason")]
    public class _20260115152003_Criacao_da_Tabela_ReturnOfBankConfigurationReason : Migration
    {
        /// <summary>
        /// Built with the same PrefixoDeTabela call as the sibling table, so both names share one
        /// prefix.
        /// </summary>
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnOfBankConfigurationReason");

        public override void Up()
        {

            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // The key column here is "Id", not "ID" as in the sibling table, and the key
                // constraint name follows that casing.
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Id")?.AsInt32().PrimaryKey("PK_" + this._nomeDaTabela + "_Id").Identity().NotNullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ReturnConfigId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Priority")?.AsInt32().Nullable();
                // ReasonId holds text of up to 5 characters, while every other id column in these
                // two tables is Int32.
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ReasonId")?.AsString(5).Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ReasonName")?.AsString(300).Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "SituationId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ModeId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "StatusId")?.AsInt32().Nullable();
            }
            else
            {
                // No foreign key is declared, so the schema does not tie ReturnConfigId to the
                // configuration table.
                Create.Table(_nomeDaTabela)
                    .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
                    .WithColumn("ReturnConfigId").AsInt32().Nullable()
                    .WithColumn("Priority").AsInt32().Nullable()
                    .WithColumn("ReasonId").AsString(5).Nullable()
                    .WithColumn("ReasonName").AsString(300).Nullable()
                    .WithColumn("SituationId").AsInt32().Nullable()
                    .WithColumn("ModeId").AsInt32().Nullable()
                    .WithColumn("StatusId").AsInt32().Nullable();
            }
        }

        public override void Down()
        {
            if (Schema.Table(_nomeDaTabela).Exists())
                Delete.Table(_nomeDaTabela);
        }

    }
}
