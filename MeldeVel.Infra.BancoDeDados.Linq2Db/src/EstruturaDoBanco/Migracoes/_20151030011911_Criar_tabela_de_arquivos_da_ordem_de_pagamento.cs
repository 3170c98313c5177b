/*
 * Creates the table that stores payment order files as binary content, with a file name and
 * creation time, keyed by an identity code; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151030011911)]
    public class _20151030011911_Criar_tabela_de_arquivos_da_ordem_de_pagamento : Migration
    {
        private static readonly string TABELA_DE_ARQUIVOS_DE_ORDEM_DE_PAGAMENTO = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ArquivosDaOrdemDePagamento");
          
        public override void Up()
        {
            Create.Table(TABELA_DE_ARQUIVOS_DE_ORDEM_DE_PAGAMENTO)
                  .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + TABELA_DE_ARQUIVOS_DE_ORDEM_DE_PAGAMENTO + "_Codigo").Identity()
                  .WithColumn("CodigoDaOrdemDePagamento").AsInt32()
                  .WithColumn("DataDeCriacao").AsDateTime().NotNullable().WithDefault(SystemMethods.CurrentUTCDateTime)
                  .WithColumn("NomeDoArquivo").AsString(500).NotNullable()
                  .WithColumn("BinarioDoArquivo").AsBinary(5000).NotNullable();
        }

        public override void Down()
        {
            Delete.Table(TABELA_DE_ARQUIVOS_DE_ORDEM_DE_PAGAMENTO);
        }
    }
}
