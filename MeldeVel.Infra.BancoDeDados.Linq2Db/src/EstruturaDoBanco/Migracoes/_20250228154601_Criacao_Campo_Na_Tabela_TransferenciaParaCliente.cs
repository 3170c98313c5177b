/*
 * Adds a nullable text column, ItemDeFormulario, to the TransferenciaParaCliente table.
 */
using FluentMigrator;
using FluentMigrator.Builders.Alter.Table;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250228154601, TransactionBehavior.Default, description: "Criação de Campo ItemDeFormulario na Tabela TransferenciaParaCliente")]
    public class _20250228154601_Criacao_Campo_Na_Tabela_TransferenciaParaCliente : Migration
    {
        private readonly string _nomeDaTabela = "TransferenciaParaCliente".PrefixoDeTabela();

        public override void Up()
        {
            // AsString() is given no length, so the column size is the provider's default in
            // FluentMigrator. Nullable keeps existing rows valid.
            Alter.Table(_nomeDaTabela).AddColumn("ItemDeFormulario").AsString().Nullable();
        }

        public override void Down()
        {

        }
    }
}
