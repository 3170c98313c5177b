/*
 * A migration that creates the debit return table: contract, description, file and process dates,
 * processing user and status. Down drops it on rollback. The table name comes from
 * PrefixoDaCobranca, and the primary key constraint name is derived from it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20180316074201, "Criação da Tabela RetornoDebitoCc")]
public class _20180316074201_Criacao_da_Tabela_RetornoDeDebitoCc : Migration
{
    /// <summary>
    /// This is computed per instance in the same way, so Up and Down act on the same table name.
    /// </summary>
    readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RetornoDeDebitoCc");

    public override void Up()
    {
        // Only Id is non-nullable, being an identity primary key; every other column accepts null.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("Descricao").AsString(150).Nullable()
            .WithColumn("DataDoArquivo").AsDateTime().Nullable()
            .WithColumn("DataDoProcesso").AsDateTime().Nullable()
            .WithColumn("UsuarioProcesso").AsString(50).Nullable()
            .WithColumn("Status").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
