using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.WebClient;

/// <summary>
/// Creates the table of the users' preferences (one row per user name); Up does nothing if the
/// table already exists.
/// </summary>
[Migration(20261013100200, "Criacao da Tabela PreferenciasDoUsuario")]
public class _20261013100200_Criacao_Da_Tabela_PreferenciasDoUsuario : Migration
{
    private readonly string _tabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PreferenciasDoUsuario");

    public override void Up()
    {
        if (Schema.Table(_tabela).Exists()) return;

        Create.Table(_tabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _tabela).Identity().NotNullable()
            .WithColumn("NomeDoUsuario").AsString(50).NotNullable()
            .WithColumn("Tema").AsString(50).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_tabela);
    }
}
