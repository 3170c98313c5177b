/*
 * Adds a nullable Telefone column, up to 100 characters, to a billing table and removes it when
 * the migration is rolled back.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241009171801, "Criação do campo [Telefone] na tabela IV_IB_AdministracaoCreditoScoreSocio")]
public class _20241009171801_Criacao_De_Campos_Na_Tabela_AdministracaoCreditoScoreSocio : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreSocio");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
                .AddColumn("Telefone")
                .AsString(100)
                .Nullable();
    }
    public override void Down()
    {
        // This reverses Up exactly, and any phone values written after the upgrade are lost with
        // the column.
        Delete.Column("Telefone")
              .FromTable(_nomeDaTabela);
    }
}
