/*
 * Creates the AdministracaoDeCreditoRetornoOcorrenciaMotivo table, with the PrefixoDaCobranca
 * prefix on its name, holding an occurrence id, a reason and a description per row, keyed by an
 * identity column; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;


[Migration(20230606160042, "Criação tabela AdministracaoDeCreditoRetornoOcorrenciaMotivo")]
public class _20230606160042_Criacao_Da_Tabela_De_AdministracaoDeCreditoRetornoOcorrenciaMotivo : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRetornoOcorrenciaMotivo".PrefixoDaCobranca();
    public override void Up()
    {
        Create.Table(_nomeDaTabela)
              .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
              .WithColumn("OcorrenciaId").AsInt32().Nullable()
              .WithColumn("Motivo").AsAnsiString(150).Nullable()
              .WithColumn("Descricao").AsString(200).Nullable();
    }

    public override void Down() => Delete.Table(_nomeDaTabela);
}
