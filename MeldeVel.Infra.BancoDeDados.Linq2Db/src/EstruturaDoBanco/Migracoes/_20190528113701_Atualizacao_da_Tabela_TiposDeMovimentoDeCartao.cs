/*
 * Seeds two card-movement types, 10 and 11, into the prefixed TiposDeMovimentoDeCartao table. Down
 * deletes the rows that match each seeded id and tipo pair.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190528113701, "Atualização da Tabela TiposDeMovimentoDeCartao")]
    public class _20190528113701_Atualizacao_da_Tabela_TiposDeMovimentoDeCartao : Migration
    {
        private readonly string _nomeDaTabela = "TiposDeMovimentoDeCartao".PrefixoDeTabela();
        public override void Up()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // The property names of the anonymous object become the column names, id and tipo.
                Insert.IntoTable(_nomeDaTabela).Row(new { id = item.Key, tipo = item.Value });
            }
        }

        public override void Down()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // The delete matches on both columns. A row whose tipo text was later changed is
                // therefore not removed.
                Delete.FromTable(_nomeDaTabela).Row(new { id = item.Key, tipo = item.Value });
            }
        }

        /// <summary>
        /// A fresh dictionary is built on each call, so Up and Down always work with the same two
        /// pairs.
        /// </summary>
        private Dictionary<int, string> ObterListaDeTipoDeMovimentoDeCartao()
        {
            var listaMovimentacaoCartao = new Dictionary<int, string>();
            listaMovimentacaoCartao.Add(10, "Liquidação Débito");
            listaMovimentacaoCartao.Add(11, "Venda Débito");
            return listaMovimentacaoCartao;
        }
    }
}
