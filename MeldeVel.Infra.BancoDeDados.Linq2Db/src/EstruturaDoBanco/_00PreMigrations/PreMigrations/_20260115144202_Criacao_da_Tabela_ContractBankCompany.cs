/*
 * Creates the prefixed ContractBankCompany table, or completes it if it already exists. Up checks
 * the schema and takes one of two paths: for an existing table, each column goes through
 * CriarCampoSeNaoExiste, and a null result skips the rest of that column's chain; otherwise one
 * fluent Create.Table chain builds everything. Both paths give the same columns and types, and the
 * same primary-key constraint name on ContractBank and CompanyID. Down drops the table only when
 * it is present.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// Criação da tabela IV_IB_ContractBankCompany
    /// </summary>
    [Migration(20260115144202, "Criação da tabela IV_IB_ContractBankCompany")]
    public class _20260115144202_Criacao_da_Tabela_ContractBankCompany : Migration
    {
        /// <summary>
        /// Shared by Up and Down so both act on the same prefixed name.
        /// </summary>
        readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankCompany");

        /// <inheritdoc/>
        public override void Up()
        {
            // An existing table gets only the columns this call chooses to add, so running Up
            // again adds no duplicate column definitions.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // Both key columns carry one constraint name, "PK_" + table name +
                // "_ContractBank_CompanyID", so they form one two-column key rather than two keys.
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBank")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ContractBank_CompanyID").NotNullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ContractBank_CompanyID").NotNullable();
                // The remaining six columns are optional strings of up to 15 characters.
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PayMethCode")?.AsString(15).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AccountDown")?.AsString(15).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AccountDiscount")?.AsString(15).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "AgenciaBanco")?.AsString(15).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContaBanco")?.AsString(15).Nullable();
                ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContaContabilBanco")?.AsString(15).Nullable();
            }
            else
            {
                // New-table path, with the same definitions as the branch above.
                Create.Table(_nomeDaTabela)
                .WithColumn("ContractBank").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ContractBank_CompanyID").NotNullable()
                .WithColumn("CompanyID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ContractBank_CompanyID").NotNullable()
                .WithColumn("PayMethCode").AsString(15).Nullable()
                .WithColumn("AccountDown").AsString(15).Nullable()
                .WithColumn("AccountDiscount").AsString(15).Nullable()
                .WithColumn("AgenciaBanco").AsString(15).Nullable()
                .WithColumn("ContaBanco").AsString(15).Nullable()
                .WithColumn("ContaContabilBanco").AsString(15).Nullable();
            }
        }

        /// <inheritdoc/>
        public override void Down()
        {
            // The existence check prevents a drop of a table that is not there.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
