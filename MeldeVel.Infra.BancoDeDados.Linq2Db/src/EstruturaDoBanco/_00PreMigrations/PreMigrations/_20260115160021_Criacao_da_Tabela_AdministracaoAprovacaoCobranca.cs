/*
 * The table has a key and three nullable columns. Up checks that the table is absent before
 * creating it, so a database that already has the table is left as it is. Down removes the table
 * only when it exists.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the billing approval administration table on a fresh database, with the columns of its
/// entity (no migration creates it).
/// </summary>
[Migration(20260115160021, "Criação da tabela IV_IB_AdministracaoAprovacaoCobranca")]
public class _20260115160021_Criacao_da_Tabela_AdministracaoAprovacaoCobranca : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoAprovacaoCobranca");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is not marked NotNullable here, but as a primary key it still cannot hold null.
        // Identity makes the database assign its value, so inserts leave it out. Its constraint is
        // named PK_ plus the table name plus _Codigo.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("DataVigencia").AsDateTime().Nullable()
            .WithColumn("QuantidadeAssinaturas").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
