/*
 * Adds three nullable columns to the prefixed ContratoDePagamento table and removes them again on
 * rollback. Existing rows get null in each new column.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220103083901, $"Criação de campos [IntegracaoVanApi, VanApiCodigo, VanApiNaoSalvarArquivoRemessaDiretorio] na Tabela ContratoDePagamento")]
    public class _20220103083901_Criacao_Campo_Na_Tabela_ContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabela = "ContratoDePagamento".PrefixoDeTabela();

        public override void Up()
        {
            // The connection-type service is resolved inside Up because the first column's AsBool
            // argument depends on it. EhHana is passed, so that argument differs between a Hana
            // connection and any other.
            var tiposDeConexao = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            Create.Column("IntegracaoVanApi").OnTable(_nomeDaTabela).AsBool(tiposDeConexao.EhHana).Nullable();
            Create.Column("VanApiCodigo").OnTable(_nomeDaTabela).AsInt32().Nullable();
            Create.Column("VanApiNaoSalvarArquivoRemessaDiretorio").OnTable(_nomeDaTabela).AsBool(false).Nullable();
        }

        public override void Down()
        {
            // Down deletes the same three columns Up created, so any values stored in them are
            // lost on rollback.
            Delete.Column("IntegracaoVanApi").FromTable(_nomeDaTabela);
            Delete.Column("VanApiCodigo").FromTable(_nomeDaTabela);
            Delete.Column("VanApiNaoSalvarArquivoRemessaDiretorio").FromTable(_nomeDaTabela);
        }
    }
}
