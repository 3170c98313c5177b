/*
 * Adds a nullable text column Responsavel, up to 200 characters, to an existing billing table, and
 * drops it again on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241002141930, "Criação do campo [Responsavel] na tabela IV_IB_AdministracaoCreditoScoreEndereco")]
public class _20241002141930_Criacao_De_Campos_Na_Tabela_AdministracaoCreditoScoreEndereco : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreEndereco");

    public override void Up()
    {
        // The column is nullable, so it can be added to a table that already has rows without
        // giving those rows a value.
        Alter.Table(_nomeDaTabela)
                .AddColumn("Responsavel")
                .AsString(200)
                .Nullable();
    }
    public override void Down()
    {
        Delete.Column("Responsavel")
              .FromTable(_nomeDaTabela);
    }
}
