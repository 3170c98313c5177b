using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-score company table on a fresh database, with the columns of its entity but
/// those a later migration adds (Nacionalidade, EstadoCivil, DataInicioMandato, DataFimMandato).
/// </summary>
[Migration(20260115160014, "Criação da tabela IV_IB_AdministracaoCreditoScoreEmpresa")]
public class _20260115160014_Criacao_da_Tabela_AdministracaoCreditoScoreEmpresa : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreEmpresa");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("Cnpj").AsString(20).Nullable()
            .WithColumn("RazaoSocial").AsString(200).Nullable()
            .WithColumn("Cargo").AsString(100).Nullable()
            .WithColumn("DataEntrada").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
