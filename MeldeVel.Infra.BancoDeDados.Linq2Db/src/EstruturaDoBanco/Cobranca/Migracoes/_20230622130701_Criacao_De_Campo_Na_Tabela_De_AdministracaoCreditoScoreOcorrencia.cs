/*
 * Adds a required integer ScoreCodigo column to the occurrence table created just before, and
 * removes it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230622130701, "Criação do Campo [ScoreCodigo] tabela IV_IB_AdministracaoCreditoScoreOcorrencia")]
public class _20230622130701_Criacao_De_Campo_Na_Tabela_De_AdministracaoCreditoScoreOcorrencia : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("IV_IB_AdministracaoCreditoScoreOcorrencia");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AddColumn("ScoreCodigo")
             .AsInt32().NotNullable();
    }

    public override void Down()
    {
        // The live schema is checked first, so rolling back when the column is already gone does
        // nothing instead of failing.
        if (Schema.Table(_nomeDaTabela).Column("ScoreCodigo").Exists())
            Delete.Column("ScoreCodigo").FromTable(_nomeDaTabela);
    }
}
