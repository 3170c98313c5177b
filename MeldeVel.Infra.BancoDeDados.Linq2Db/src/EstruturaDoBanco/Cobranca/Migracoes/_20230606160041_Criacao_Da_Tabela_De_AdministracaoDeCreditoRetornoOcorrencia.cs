/*
 * Creates the AdministracaoDeCreditoRetornoOcorrencia table, with the PrefixoDaCobranca prefix on
 * its name, an identity key and only nullable columns for operation, dates, amounts, partner,
 * occurrence and processing data; Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;


[Migration(20230606160041, "Criação tabela AdministracaoDeCreditoRetornoOcorrencia")]
public class _20230606160041_Criacao_Da_Tabela_De_AdministracaoDeCreditoRetornoOcorrencia : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRetornoOcorrencia".PrefixoDaCobranca();
    public override void Up()
    {
        Create.Table(_nomeDaTabela)
              .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
              .WithColumn("StatusId").AsInt32().Nullable()
              .WithColumn("CodigoOperacao").AsString(50).Nullable()
              .WithColumn("DataOcorrencia").AsDateTime().Nullable()
              .WithColumn("DataCompromisso").AsDateTime().Nullable()
              .WithColumn("BoletoId").AsInt32().Nullable()
              .WithColumn("ValorCompromisso").AsDecimal(16, 2).Nullable()
              .WithColumn("Identificado").AsBool(false).Nullable()
              .WithColumn("ParceiroCodigo").AsAnsiString(20).Nullable()
              .WithColumn("ParceiroNome").AsAnsiString(150).Nullable()
              .WithColumn("Processado").AsBool(false).Nullable()
              .WithColumn("OcorrenciaCodigo").AsInt32().Nullable()
              .WithColumn("OcorrenciaNome").AsAnsiString(150).Nullable()
              .WithColumn("LogDoProcessamento").AsAnsiString(150).Nullable()
              .WithColumn("DepositoId").AsInt32().Nullable()
              .WithColumn("RetornoId").AsInt32().Nullable()
              .WithColumn("DataVencimento").AsDateTime().Nullable()
              .WithColumn("NossoNumero").AsString(50).Nullable()
              .WithColumn("DocumentoId").AsString(40).Nullable()
              .WithColumn("CodigoNaturesa").AsString(3).Nullable()
              .WithColumn("DataEmissao").AsDate().Nullable()
              .WithColumn("DataTerminoContrato").AsDateTime().Nullable();
    }

    public override void Down() => Delete.Table(_nomeDaTabela);
}
