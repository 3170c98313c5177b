/*
 * Adds to the prefixed ExtratoConfiguracao table the same two nullable columns that the
 * lower-versioned migration adds to ContratoDePagamento, and removes them on rollback.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220103084501, $"Criação de campos [IntegracaoVanApi, VanApiCodigo] na Tabela ExtratoConfiguracao")]
    public class _20220103084501_Criacao_Campo_Na_Tabela_ExtratoConfiguracao : Migration
    {
        private readonly string _nomeDaTabela = "ExtratoConfiguracao".PrefixoDeTabela();

        public override void Up()
        {
            // Resolved here so the EhHana value can be passed to AsBool for IntegracaoVanApi,
            // matching the ContratoDePagamento migration.
            var tiposDeConexao = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            Create.Column("IntegracaoVanApi").OnTable(_nomeDaTabela).AsBool(tiposDeConexao.EhHana).Nullable();
            Create.Column("VanApiCodigo").OnTable(_nomeDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            // Both columns are dropped on rollback, losing their stored values.
            Delete.Column("IntegracaoVanApi").FromTable(_nomeDaTabela);
            Delete.Column("VanApiCodigo").FromTable(_nomeDaTabela);
        }
    }
}
