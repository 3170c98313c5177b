/*
 * Adds two nullable columns to the ConsolidadorDeCartao table, the boolean ImportacaoPeloServico
 * and the string DiretorioParaRetorno of up to 500 characters; Down drops both.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191014115301, "Criação dos Campos [PermitirAlterarMovimentoCartao] na Tabela  [ConsolidadorDeCartao] de Cartao de Credito")]
    public class _20191014115301_Criacao_de_Campo_na_Tabela_ConsolidadorDeCartao : Migration
    {
        public override void Up()
        {
            // Both columns are nullable, so existing rows keep NULL in each and no default is
            // needed.
            Create.Column("ImportacaoPeloServico")
                  .OnTable(_nomeDaTabelaConsolidadorDeCartao)
                    .AsBool(false)
                    .Nullable();

            Create.Column("DiretorioParaRetorno")
                  .OnTable(_nomeDaTabelaConsolidadorDeCartao)
                    .AsString(500)
                    .Nullable();
        }

        public override void Down()
        {
            // Down removes the columns in the order Up created them; neither depends on the other.
            Delete.Column("ImportacaoPeloServico").FromTable(_nomeDaTabelaConsolidadorDeCartao);
            Delete.Column("DiretorioParaRetorno").FromTable(_nomeDaTabelaConsolidadorDeCartao);
        }

        private readonly string _nomeDaTabelaConsolidadorDeCartao = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");
    }
}
