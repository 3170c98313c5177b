/*
 * Adds a nullable NomeDoConsultante column of up to 500 characters to a billing table and removes
 * it on rollback. Both steps resolve the table name through PrefixoDaCobranca.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241009170710, "Criação do campo [NomeDoConsultante] na tabela IV_IB_AdministracaoCreditoScoreUltimaConsulta")]
public class _20241009170710_Criacao_de_Campo_na_Tabela_AdministracaoCreditoScoreUltimaConsulta : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreUltimaConsulta");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
                .AddColumn("NomeDoConsultante")
                .AsString(500)
                .Nullable();
    }
    public override void Down()
    {
        // Dropping the column discards whatever names were stored in it since Up ran.
        Delete.Column("NomeDoConsultante")
              .FromTable(_nomeDaTabela);
    }
}
