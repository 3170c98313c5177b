/*
 * Creates a new billing table whose rows hold a score entry: an identity key, a score code and
 * value, a model label, an amount in thousands and a from/to points range. FluentMigrator runs Up
 * when the version in the attribute is first applied and Down when it is rolled back. Both methods
 * resolve the same table name through PrefixoDaCobranca.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241002110950, "Criação tabela IV_IB_AdministracaoCreditoScoreEmpresasAntecessora")]
public class _20241002110950_Criacao_Da_Tabela_De_AdministracaoCreditoScoreFaturamentoPositivo : FluentMigrator.Migration
{
    /// <summary>
    /// The name is resolved once per instance, so Up and Down act on the same table name.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreFaturamentoPositivo");
    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_Id")
                .Identity()
                .NotNullable()
            .WithColumn("ScoreCodigo")
                .AsInt32()
                .Nullable()
            .WithColumn("Score")                
                .AsInt32()
                .Nullable()
            .WithColumn("Modelo")
                .AsString(100)
                .Nullable()
            .WithColumn("ValorEmMilhares")
                .AsDecimal()
                .Nullable()
            .WithColumn("PontuacaoDe")
                .AsInt32()
                .Nullable()            
            .WithColumn("PontuacaoAte")
                .AsInt32()
                .Nullable();
    }
    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
