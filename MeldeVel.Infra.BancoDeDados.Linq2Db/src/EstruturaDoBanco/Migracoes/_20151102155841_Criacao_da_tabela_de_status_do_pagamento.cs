/*
 * Creates the payment status lookup table and seeds it with five fixed codes and their
 * descriptions; Down drops the table along with its rows.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151102155841)]
    public class _20151102155841_Criacao_da_tabela_de_status_do_pagamento : Migration
    {
        public static readonly string NomeDaTabelaStatusDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatusDoPagamento");

        /// <summary>
        /// Codes 0 to 4 map to descriptions; each entry is inserted as one row, and every code fits
        /// the Int16 key.
        /// </summary>
        readonly Dictionary<int, string> _listaDeStatus = new Dictionary<int, string>
        {
            {0, "Não Alterar"},
            {1, "Previsão"},
            {2, "Gerado"},
            {3, "Cancelado"},
            {4, "Pago"},
        };

        public override void Up()
        {
            Create.Table(NomeDaTabelaStatusDePagamento)
                .WithColumn("Codigo").AsInt16().PrimaryKey("PK_" + NomeDaTabelaStatusDePagamento + "_Codigo")
                .WithColumn("Descricao").AsString(300);

            // The inserts come after the Create within the same Up, so the table exists when the
            // rows arrive.
            foreach(var itemDaLista in _listaDeStatus)
                Insert.IntoTable(NomeDaTabelaStatusDePagamento).Row(new { Codigo = itemDaLista.Key, Descricao = itemDaLista.Value});
           
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabelaStatusDePagamento);
        }
    }
}
