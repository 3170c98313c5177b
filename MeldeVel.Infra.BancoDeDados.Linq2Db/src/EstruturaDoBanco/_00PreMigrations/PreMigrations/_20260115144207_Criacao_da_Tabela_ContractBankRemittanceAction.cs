/*
 * A FluentMigrator migration that brings the prefixed ContractBankRemittanceAction table to one
 * fixed set of eleven columns. Up either adds columns to a table that already exists or creates
 * the whole table in one statement. Down drops the table if it is present. Both Up branches list
 * the same columns and types, so a change to one branch must be copied to the other.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator runs migrations in ascending order of this version number and records it once
/// applied, so it must stay unique and unchanged.
/// </summary>
[Migration(20260115144207, "Criação da tabela IV_IB_ContractBankRemittanceAction")]
public class _20260115144207_Criacao_da_Tabela_ContractBankRemittanceAction : Migration
{
    /// <summary>
    /// The table name comes from the entity class name through nameof, so renaming the entity class
    /// changes which table this migration targets.
    /// </summary>
    readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(ContractBankRemittanceAction));

    public override void Up()
    {
        // This check picks the alter path or the create path, so Up does not fail on Create when
        // the table already exists.
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            // The ?. operator skips the rest of the column definition whenever the helper returns
            // null.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.ID))?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.ContractBankID))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.Code))?.AsString(3).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.Status))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.DueDateCommand))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.ChangeFieldCommand))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.DiscountComissionCommand))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.AbatementChange))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.ProcessamentoAutomatico))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.InclusaoDeProtestoNegativacao))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ContractBankRemittanceAction.InclusaoDeVendor))?.AsBoolean().Nullable();
            // Returning here keeps control from reaching Create.Table, which would fail on an
            // existing table.
            return;
        }

        Create
            .Table(_nomeDaTabela)
            .WithColumn(nameof(ContractBankRemittanceAction.ID)).AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
            .WithColumn(nameof(ContractBankRemittanceAction.ContractBankID)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.Code)).AsString(3).Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.Status)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.DueDateCommand)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.ChangeFieldCommand)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.DiscountComissionCommand)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.AbatementChange)).AsInt32().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.ProcessamentoAutomatico)).AsBoolean().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.InclusaoDeProtestoNegativacao)).AsBoolean().Nullable()
            .WithColumn(nameof(ContractBankRemittanceAction.InclusaoDeVendor)).AsBoolean().Nullable()
            ;
    }

    public override void Down()
    {
        // The guard makes Down do nothing when the table is already absent.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
