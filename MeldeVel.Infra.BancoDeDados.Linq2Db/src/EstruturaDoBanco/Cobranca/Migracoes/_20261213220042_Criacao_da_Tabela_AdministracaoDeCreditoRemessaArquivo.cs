using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-administration remittance file table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220042, "Criação da tabela IV_IB_AdministracaoDeCreditoRemessaArquivo")]
public class _20261213220042_Criacao_da_Tabela_AdministracaoDeCreditoRemessaArquivo : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoRemessaArquivo");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("ArquivoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
