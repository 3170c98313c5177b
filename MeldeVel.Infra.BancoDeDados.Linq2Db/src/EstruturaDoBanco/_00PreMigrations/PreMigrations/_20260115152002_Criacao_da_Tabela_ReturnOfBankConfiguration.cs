/*
 * Defines a FluentMigrator step that builds the bank return configuration table whole or, if the
 * table already exists, passes each of its seven columns to CriarCampoSeNaoExiste. Up and Down
 * both check for the table first, so the step runs whether or not the table is already there.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    [Migration(20260115152002, "Criação da tabela IV_IB_ReturnOfBankConfiguration")]
    public class _20260115152002_Criacao_da_Tabela_ReturnOfBankConfiguration : Migration
    {
        /// <summary>
        /// Computed once per instance, so Up and Down act on the same table name.
        /// </summary>
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnOfBankConfiguration");

        public override void Up()
        {

            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // A null from the helper skips the chain through the null-conditional. Otherwise
                // each column gets the same type and nullability as in the Create branch, so the
                // two branches must be kept matched.
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + this._nomeDaTabela + "_ID").Identity().NotNullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Bank")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "OccurrenceCode")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "OccurrenceName")?.AsString(200).Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Situation")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ModeId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(this._nomeDaTabela, "BoeStatusId")?.AsInt32().Nullable();
            }
            else
            {
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                    .WithColumn("Bank").AsInt32().Nullable()
                    .WithColumn("OccurrenceCode").AsInt32().Nullable()
                    .WithColumn("OccurrenceName").AsString(200).Nullable()
                    .WithColumn("Situation").AsInt32().Nullable()
                    .WithColumn("ModeId").AsInt32().Nullable()
                    .WithColumn("BoeStatusId").AsInt32().Nullable();
            }
        }

        public override void Down()
        {
            // Dropping only when present lets Down run without error if the table was never
            // created.
            if (Schema.Table(_nomeDaTabela).Exists())
                Delete.Table(_nomeDaTabela);
        }

    }
}
