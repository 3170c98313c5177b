/*
 * Adds the payee bank, branch and account columns to the prefixed PagamentosDaOrdemDePagamento
 * table, and Down removes those same three columns. All three are nullable, so existing rows keep
 * working and get null values.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20160505171501, "Novos Campos [FavorecidoBanco] no Pagamento da Ordem de Pagamento")]
    public class _20160505171501_Criacao_campos_pagamentosDaOrdemDePagamento : Migration
    {
        /// <summary>
        /// This is an instance field, so the prefixed name is computed each time the migration
        /// object is created. Up and Down share it.
        /// </summary>
        private readonly string _nomeDaTabelaDePagamentoDaOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

        /// <summary>
        /// Each column is deleted with its own expression, in the order Up added them.
        /// </summary>
        public override void Down()
        {
            Delete.Column("FavorecidoBanco").FromTable(_nomeDaTabelaDePagamentoDaOrdemDePagamento);
            Delete.Column("FavorecidoAgencia").FromTable(_nomeDaTabelaDePagamentoDaOrdemDePagamento);
            Delete.Column("FavorecidoConta").FromTable(_nomeDaTabelaDePagamentoDaOrdemDePagamento);   
        }

        public override void Up()
        {
            // The bank is stored as an integer. The branch and account are strings of up to 10
            // characters.
            Alter
                .Table(_nomeDaTabelaDePagamentoDaOrdemDePagamento)
                .AddColumn("FavorecidoBanco").AsInt32().Nullable()
                .AddColumn("FavorecidoAgencia").AsString(10).Nullable()
                .AddColumn("FavorecidoConta").AsString(10).Nullable();
        }
    }
}
