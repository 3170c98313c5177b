/*
 * A FluentMigrator migration for the InstructionProtestPartner table, using the same
 * create-or-complete pattern. Up creates the table with its six columns when it is absent. If the
 * table already exists, Up goes through CriarCampoSeNaoExiste column by column instead. Down drops
 * the table when it is present.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144404, "Criação da tabela IV_IB_InstructionProtestPartner")]
public class _20260115144404_Criacao_da_Tabela_InstructionProtestPartner : Migration
{
    /// <summary>
    /// PrefixoDeTabela builds the final name once, and every later schema call reuses it.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados
        .PrefixoDeTabela("InstructionProtestPartner");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")
                ?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBankId")
                ?.AsInt32().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyId")
                ?.AsInt32().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardCode")
                ?.AsString(30).Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardName")
                ?.AsString(100).Nullable();

            // InstructionProtestId is only a nullable integer; no foreign key to the
            // InstructionProtest table is declared in either branch.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "InstructionProtestId")
                ?.AsInt32().Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable()
                .WithColumn("ContractBankId").AsInt32().Nullable()
                .WithColumn("CompanyId").AsInt32().Nullable()
                .WithColumn("CardCode").AsString(30).Nullable()
                .WithColumn("CardName").AsString(100).Nullable()
                .WithColumn("InstructionProtestId").AsInt32().Nullable();
        }
    }

    public override void Down()
    {
        // Checking existence first keeps Down from failing if the table was never created or was
        // already dropped.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
