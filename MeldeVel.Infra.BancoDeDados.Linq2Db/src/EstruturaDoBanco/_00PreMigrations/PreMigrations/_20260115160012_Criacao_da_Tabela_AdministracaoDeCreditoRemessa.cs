using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-administration remittance table on a fresh database, with the columns of its
/// entity but TipoMovimentoId, DataPeridoIncio and DataPeridoFinal, which later migrations add, plus
/// TipoMovimento, which the migration that adds TipoMovimentoId drops.
/// </summary>
[Migration(20260115160012, "Criação da tabela IV_IB_AdministracaoDeCreditoRemessa")]
public class _20260115160012_Criacao_da_Tabela_AdministracaoDeCreditoRemessa : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoRemessa");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("DataRemessa").AsDateTime().Nullable()
            .WithColumn("ConvenioId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(50).Nullable()
            .WithColumn("SequenciaRemessa").AsInt32().Nullable()
            .WithColumn("LayoutRemessa").AsString(50).Nullable()
            .WithColumn("TipoMovimento").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
