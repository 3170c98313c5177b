using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the payment-occurrence table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity; a later migration turns JsonEnviadoNaApi into a
/// long text.
/// </summary>
[Migration(20261113080400, "Criação da tabela IV_IB_OcorrenciasDoPagamento")]
public class _20261113080400_Criacao_da_Tabela_OcorrenciasDoPagamento : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasDoPagamento");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ChaveBoleto").AsInt32().Nullable()
            .WithColumn("Origem").AsInt32().Nullable()
            .WithColumn("Ocorrencia").AsString(1000).Nullable()
            .WithColumn("UsuarioProcesso").AsString(100).Nullable()
            .WithColumn("DataProcesso").AsDateTime().Nullable()
            .WithColumn("ChaveTransferencia").AsInt32().Nullable()
            .WithColumn("ChaveTransferenciaCliente").AsInt32().Nullable()
            .WithColumn("JsonEnviadoNaApi").AsString(5000).Nullable()
            .WithColumn("JsonRetornoApi").AsString(5000).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
