/*
 * Adds a nullable 100-character Nacionalidade string and two nullable decimals, CapitalVotante and
 * CapitalTotal, to the prefixed AdministracaoCreditoScoreSocio table; Down deletes the same three
 * columns.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241001160401, "Criação dos campos [Nacionalidade, CapitalVotante, CapitalTotal] na tabela IV_IB_AdministracaoCreditoScoreSocio")]
public class _20241001160401_Criacao_De_Campos_Na_Tabela_AdministracaoCreditoScoreSocio : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoCreditoScoreSocio".PrefixoDaCobranca();

    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("Nacionalidade").AsString(100).Nullable()
            .AddColumn("CapitalVotante").AsDecimal().Nullable()
            .AddColumn("CapitalTotal").AsDecimal().Nullable()
            ;

    public override void Down()
    {
        Delete.Column("Nacionalidade").FromTable(_nomeDaTabela);
        Delete.Column("CapitalVotante").FromTable(_nomeDaTabela);
        Delete.Column("CapitalTotal").FromTable(_nomeDaTabela);
    }
}
