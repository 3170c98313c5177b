using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation report layout table on a fresh database, with the columns of its
/// entity (no migration creates it).
/// </summary>
[Migration(20260115160025, "Criação da tabela IV_IB_RenegociacaoLayoutRelatorio")]
public class _20260115160025_Criacao_da_Tabela_RenegociacaoLayoutRelatorio : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoLayoutRelatorio");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("Relatorio").AsBinary(int.MaxValue).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
