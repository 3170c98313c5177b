/*
 * Creates one table for payment-order return files, keyed by Codigo, and Down drops it. The table
 * name is the prefixed "ArquivoDeRetornoDeOrdemDePagamento", which is spelled differently from the
 * field that holds it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151221164353)]
    public class _20151221164353_Criacao_da_tabela_de_arquivos_retorno_pagamento : Migration
    {
        public override void Up()
        {
            // Codigo is a primary key without Identity, so every insert must supply its own value.
            Create.Table(ArquivoRetornoDeOrdemDePagamento)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + ArquivoRetornoDeOrdemDePagamento + "_Codigo")
                .WithColumn("CodigoDoRetornoDePagamento").AsInt32()
                .WithColumn("DataDeCriacao").AsDateTime()
                .WithColumn("NomeDoArquivo").AsByte();
        }

        public override void Down()
        {
            Delete.Table(ArquivoRetornoDeOrdemDePagamento);
        }
        private static readonly string ArquivoRetornoDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ArquivoDeRetornoDeOrdemDePagamento");
    }
}
