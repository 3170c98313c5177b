/*
 * Creates the FiltroDinamicoPadrao table, which stores a filter code for each screen and user.
 * Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.WebClient;

[Migration(20261013100100, "Criacao da Tabela FiltroDinamicoPadrao")]
public class _20261013100100_Criacao_Da_Tabela_FiltroDinamicoPadrao : Migration
{
    private readonly string _tabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FiltroDinamicoPadrao");

    public override void Up()
    {
        // When the table already exists, Up does nothing. Down still drops the table.
        if (Schema.Table(_tabela).Exists()) return;

        Create.Table(_tabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _tabela).Identity().NotNullable()
            .WithColumn("Tela").AsString(100).NotNullable()
            .WithColumn("Usuario").AsString(50).NotNullable()
            .WithColumn("CodigoDoFiltro").AsInt32().NotNullable();
    }

    public override void Down()
    {
        Delete.Table(_tabela);
    }
}
