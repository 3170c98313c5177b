/*
 * Adds a nullable decimal ScoreLimiteDeCredito and a nullable string MensagemLimiteDeCredito of up
 * to 1000 characters to the prefixed AdministracaoCreditoScore table; Down removes both.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Migrations run in ascending version order, and 20241002090330 sorts after the 20241001 ones, so
/// this runs after them.
/// </summary>
[Migration(20241002090330, "Criação dos campos [ScoreLimiteDeCredito, MensagemLimiteDeCredito] na tabela IV_IB_AdministracaoCreditoScore")]
public class _20241002090330_Criacao_De_Campos_Na_Tabela_AdministracaoCreditoScore : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoCreditoScore".PrefixoDaCobranca();

    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("ScoreLimiteDeCredito").AsDecimal().Nullable()
            .AddColumn("MensagemLimiteDeCredito").AsString(1000).Nullable()
            ;

    public override void Down()
    {
        Delete.Column("ScoreLimiteDeCredito").FromTable(_nomeDaTabela);
        Delete.Column("MensagemLimiteDeCredito").FromTable(_nomeDaTabela);
    }
}
