/*
 * Creates a credit-score table whose Up builds an auto-increment integer key followed by optional
 * columns, and whose Down drops the table whole. The name comes from the prefix helper once per
 * migration instance, and both methods read that same field, so Up and Down always target the same
 * table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// The runner applies migrations in ascending version order, so this runs before the later
/// migration that adds ConvenioId to this table.
/// </summary>
[Migration(20230620171801, "Criação tabela IV_IB_AdministracaoCreditoScore")]
public class _20230620171801_Criacao_Da_Tabela_De_AdministracaoDeCreditoScore : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScore");
    
    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("Usuario").AsString(100).Nullable()
            .WithColumn("ParceiroCodigo").AsString(20).Nullable()
            .WithColumn("ParceiroNome").AsString(100).Nullable()
            .WithColumn("ParceiroDocumento").AsString(20).Nullable()
            .WithColumn("DataFundacao").AsDateTime().Nullable()
            .WithColumn("PessoaFisica").AsBool(false).Nullable()
            .WithColumn("DataConsulta").AsDateTime().Nullable()
            .WithColumn("EntidadeId").AsInt32().Nullable()
            .WithColumn("Produto").AsString(50).Nullable()
            .WithColumn("Funcionalidade").AsString(100).Nullable()
            .WithColumn("ScorePontos").AsInt32().Nullable()
            .WithColumn("Protocolo").AsString(100).Nullable()
            .WithColumn("Classe").AsString(20).Nullable()
            .WithColumn("TipoRiscoCredito").AsInt32().Nullable()
            .WithColumn("RiscoCreditoDescricao").AsString(1000).Nullable()
            .WithColumn("Observacoes").AsString(200).Nullable()
            .WithColumn("RendaPresumida").AsDecimal().Nullable()
            .WithColumn("Acoes").AsBool(false).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
