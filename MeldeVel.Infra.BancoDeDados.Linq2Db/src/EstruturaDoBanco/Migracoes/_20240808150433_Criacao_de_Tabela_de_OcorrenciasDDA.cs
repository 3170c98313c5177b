/*
 * Creates the OcorrenciasArquivoDDA table, with an auto-numbered Int64 Codigo primary key and six
 * nullable data columns. Any existing table of that name is dropped first. Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240808150433, "Criacao da tabela de Ocorrencias DDA")]
public class _20240808150433_Criacao_de_Tabela_de_OcorrenciasDDA : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasArquivoDDA");

    public override void Up()
    {
        // Dropping first lets Up run where the table already exists, but every row it held is
        // lost.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
        
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt64().PrimaryKey( "PK_"+_nomeDaTabela+"_Id").Identity().NotNullable()
            .WithColumn("Mensagem").AsString(500).Nullable()
            .WithColumn("CodigoDoContrato").AsInt32().Nullable()
            .WithColumn("UsuarioDoProcesso").AsString(100).Nullable()
            .WithColumn("NomeDoArquivo").AsString(300).Nullable()
            .WithColumn("DataDeAlteracao").AsDateTime().Nullable()
            .WithColumn("CodigoDda").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
