/*
 * Creates the prefixed AdministracaoCreditoScoreEmpresasAntecessora table with an integer
 * ScoreCodigo, a company name, a date and a legal-nature code; Down drops the table with its data.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241001152401, "Criação tabela IV_IB_AdministracaoCreditoScoreEmpresasAntecessora")]
public class _20241001152401_Criacao_Da_Tabela_De_AdministracaoCreditoScoreEmpresasAntecessoras : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoCreditoScoreEmpresasAntecessora".PrefixoDaCobranca();

    public override void Up()
        => Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").NotNullable().Identity()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("NomeDaEmpresa").AsString(200).Nullable()
            .WithColumn("Data").AsDateTime().Nullable()
            .WithColumn("CodigoNaturezaJuridica").AsString(100).Nullable()
            ;

    public override void Down() => Delete.Table(_nomeDaTabela);
}
