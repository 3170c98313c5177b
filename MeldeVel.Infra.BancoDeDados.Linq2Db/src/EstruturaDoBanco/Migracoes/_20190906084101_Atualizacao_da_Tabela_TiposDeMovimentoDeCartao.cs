/*
 * Adds one row, code 12 "Ajuste Aluguel a Crédito", to the TiposDeMovimentoDeCartao table, and
 * Down deletes it; both read the pair from the same method.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190906084101, "Atualização da Tabela TiposDeMovimentoDeCartao")]
    public class _20190906084101_Atualizacao_da_Tabela_TiposDeMovimentoDeCartao : Migration
    {
        public override void Up()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // The anonymous object's members are named Key and Value after the KeyValuePair
                // properties, so the row is written to columns called Key and Value.
                Insert.IntoTable(_nomeDaTabela).Row(new { item.Key, item.Value });
            }
        }

        public override void Down()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // Deletes only rows whose Key and Value both match the pair.
                Delete.FromTable(_nomeDaTabela).Row(new { item.Key, item.Value });
            }
        }

        private System.Collections.Generic.Dictionary<int, string> ObterListaDeTipoDeMovimentoDeCartao()
        {

            return new System.Collections.Generic.Dictionary<int, string>{
                { 12, "Ajuste Aluguel a Crédito" }
            };

        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeMovimentoDeCartao");

    }
}
