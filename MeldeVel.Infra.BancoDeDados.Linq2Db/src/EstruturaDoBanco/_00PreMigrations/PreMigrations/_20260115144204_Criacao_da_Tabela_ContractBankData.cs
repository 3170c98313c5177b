/*
 * Defines a FluentMigrator migration for the ContractBankData table, with an identity ID key plus
 * ContractBank, Description and Value columns. It uses the same pattern as the
 * ContractBankCustomerIdBank migration: per-column helper calls when the table exists, a single
 * Create chain otherwise, and a Down that drops the table only if present.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144204, "Criação da tabela IV_IB_ContractBankData")]
public class _20260115144204_Criacao_da_Tabela_ContractBankData : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankData");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // The key column here is spelled ID in upper case, and the constraint name
            // PK_<table>_ID follows that spelling, so both branches must keep it identical.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();
            // ContractBank is only a nullable integer column; neither branch declares a foreign
            // key constraint on it.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBank")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(100).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Value")?.AsString(100).Nullable();
        }
        else
        {
            Create
                .Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable()
                .WithColumn("ContractBank").AsInt32().Nullable()
                .WithColumn("Description").AsString(100).Nullable()
                .WithColumn("Value").AsString(100).Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) Delete.Table(_nomeDaTabela);
    }
}
