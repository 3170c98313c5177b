/*
 * Creates a prefixed table with an identity integer key, Codigo, and the nullable columns
 * OcorrenciaId, ErroCodigo, Descricao and StatusTitulo; Down drops the whole table and its rows.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240520110801, "Criação tabela AdministracaoDeCreditoRetornoOcorrenciaMotivo")]
public class _20240520110801_Criacao_Da_Tabela_De_AdministracaoDeCreditoRetornoErro : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRetornoErro".PrefixoDaCobranca();

    public override void Up()
        => Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").NotNullable().Identity()
            .WithColumn("OcorrenciaId").AsInt32().Nullable()
            .WithColumn("ErroCodigo").AsAnsiString(150).Nullable()
            .WithColumn("Descricao").AsString(200).Nullable()
            .WithColumn("StatusTitulo").AsInt32().Nullable()
            ;

    public override void Down() => Delete.Table(_nomeDaTabela);
}
