/*
 * A FluentMigrator migration that creates one table in Up and drops it in Down. The runner applies
 * it according to the version number in the attribute. Both directions use the same prefixed table
 * name.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20250506121101, "Criaçaõ da Tabela  [LogBloqueioProcessamento]")]
public class _20250506121101_Criacao_Tabela_LogBloqueioProcessamento : FluentMigrator.Migration
{
    /// <summary>
    /// Static and computed once from the base name, so Up and Down always work on the same table
    /// name.
    /// </summary>
    private static readonly string NomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LogBloqueioProcessamento");

    public override void Up()
    {
        // Every column except Codigo is nullable, so a row can be inserted with any subset of
        // them, while the database fills Codigo as an identity.
        Create.Table(NomeDaTabela)
            .WithColumn("Codigo")
            .AsInt32()
            .Identity()
            .PrimaryKey("PK_" + NomeDaTabela + "_Codigo")
            .WithColumn("ObjetoId")
            .AsString(50)
            .Nullable()
            .WithColumn("Processo")
            .AsString(100)
            .Nullable()
            .WithColumn("MensagemLog")
            .AsString(2000)
            .Nullable()
            .WithColumn("Usuario")
            .AsString(100)
            .Nullable()
            .WithColumn("DataHora")
            .AsDateTime()
            .Nullable();
    }

    public override void Down()
    {
        Delete.Table(NomeDaTabela);
    }
}
