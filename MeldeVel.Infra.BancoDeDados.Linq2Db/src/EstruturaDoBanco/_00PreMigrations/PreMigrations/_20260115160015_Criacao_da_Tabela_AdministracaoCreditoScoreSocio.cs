using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-score partner table on a fresh database, with the columns of its entity but
/// those later migrations add (Nacionalidade, CapitalVotante, CapitalTotal, Telefone).
/// </summary>
[Migration(20260115160015, "Criação da tabela IV_IB_AdministracaoCreditoScoreSocio")]
public class _20260115160015_Criacao_da_Tabela_AdministracaoCreditoScoreSocio : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreSocio");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("Documento").AsString(20).Nullable()
            .WithColumn("NomeOuRazaoSocial").AsString(200).Nullable()
            .WithColumn("DataEntrada").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
