/*
 * Adds a nullable integer ContaId column to ExtratoConfiguracaoHistoricoContaContabil. Down drops
 * the column again, together with any values written to it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250227091130, TransactionBehavior.Default, description: "Criação do campo [] na Tabela Extrato Configuracao Historico Conta Contabil")]
    public class _20250227091130_Criacao_Do_Campo_ContaId_Na_Tabela_ExtratoConfiguracaoHistoricoContaContabil : Migration
    {
        private readonly string _nomeDaTabela = "ExtratoConfiguracaoHistoricoContaContabil".PrefixoDeTabela();

        public override void Up()
        {
            // Nullable lets existing rows take the column without a default value.
            Create.Column("ContaId").OnTable(_nomeDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Column("ContaId").FromTable(_nomeDaTabela);
        }
    }
}
