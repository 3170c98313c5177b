/*
 * Creates an occurrence table with an auto-increment integer key and optional date, type, amount
 * and description columns; the next migrations add a column to it and rename it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230620172701, "Criação tabela IV_IB_AdministracaoCreditoScoreOcorrencia")]
public class _20230620172701_Criacao_Da_Tabela_De_AdministracaoCreditoScoreOcorrencia : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("IV_IB_AdministracaoCreditoScoreOcorrencia");

    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("DataOcorrencia").AsDateTime().Nullable()
            .WithColumn("Tipo").AsInt32().Nullable()
            .WithColumn("Valor").AsDecimal().Nullable()
            .WithColumn("Descricao").AsString(200).Nullable();
    }

    public override void Down()
    {
    }
}
