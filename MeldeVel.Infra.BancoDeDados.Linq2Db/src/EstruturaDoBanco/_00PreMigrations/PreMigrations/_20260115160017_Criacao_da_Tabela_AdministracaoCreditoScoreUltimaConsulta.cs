using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-score last-enquiries table on a fresh database, with the columns of its
/// entity but NomeDoConsultante, which a later migration adds.
/// </summary>
[Migration(20260115160017, "Criação da tabela IV_IB_AdministracaoCreditoScoreUltimaConsulta")]
public class _20260115160017_Criacao_da_Tabela_AdministracaoCreditoScoreUltimaConsulta : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreUltimaConsulta");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("DataOcorrencia").AsDateTime().Nullable()
            .WithColumn("Consultante").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
