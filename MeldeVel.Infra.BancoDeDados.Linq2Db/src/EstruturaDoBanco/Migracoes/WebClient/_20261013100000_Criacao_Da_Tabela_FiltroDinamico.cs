/*
 * Creates the FiltroDinamico table on a database that does not have it yet. Up builds the portable
 * columns and a unique key first, then adds the two large text columns with a type specific to
 * each database.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.WebClient;

[Migration(20261013100000, "Criacao da Tabela FiltroDinamico")]
public class _20261013100000_Criacao_Da_Tabela_FiltroDinamico : Migration
{
    private readonly string _tabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FiltroDinamico");

    public override void Up()
    {
        // If the table already exists, the whole Up is skipped, including the constraint and the
        // extra columns. A partly built table is therefore not completed.
        if (Schema.Table(_tabela).Exists()) return;

        Create.Table(_tabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _tabela).Identity().NotNullable()
            .WithColumn("Tela").AsString(100).NotNullable()
            .WithColumn("Nome").AsString(100).NotNullable()
            .WithColumn("Autor").AsString(50).NotNullable()
            .WithColumn("Compartilhamento").AsInt32().NotNullable();

        // Within one Tela, an Autor cannot have two filters with the same Nome.
        Create.UniqueConstraint("UK_" + _tabela).OnTable(_tabela).Columns("Tela", "Autor", "Nome");

        // The large text columns are added separately because each database needs its own type:
        // nvarchar(MAX) on SQL Server, NCLOB on HANA.
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Alter.Table(_tabela)
            .AddColumn("Campos").AsCustom("nvarchar(MAX)").Nullable()
            .AddColumn("Colunas").AsCustom("nvarchar(MAX)").Nullable();

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Alter.Table(_tabela)
            .AddColumn("Campos").AsCustom("NCLOB").Nullable()
            .AddColumn("Colunas").AsCustom("NCLOB").Nullable();
    }

    public override void Down()
    {
        Delete.Table(_tabela);
    }
}
