/*
 * Adds one row, code 13 "ChargeBack a Crédito", to the TiposDeMovimentoDeCartao table, and Down
 * deletes it; both read the pair from the same method.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191021080101, "Atualização da Tabela TiposDeMovimentoDeCartao")]
    public class _20191021080101_Atualizacao_da_Tabela_TiposDeMovimentoDeCartao : Migration
    {
        public override void Up()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // Row uses the member names Key and Value as column names, so the table needs
                // columns with exactly those names.
                Insert.IntoTable(_nomeDaTabela).Row(new { item.Key, item.Value });
            }
        }

        public override void Down()
        {
            foreach (var item in ObterListaDeTipoDeMovimentoDeCartao())
            {
                // Removes only a row matching both code 13 and its description.
                Delete.FromTable(_nomeDaTabela).Row(new { item.Key, item.Value });
            }
        }

        private System.Collections.Generic.Dictionary<int, string> ObterListaDeTipoDeMovimentoDeCartao()
        {

            return new System.Collections.Generic.Dictionary<int, string>{
                { 13, "ChargeBack a Crédito" }
            };

        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeMovimentoDeCartao");

    }
}
