/*
 * Builds the BoletoMigracao table under the billing prefix on the way up and drops it on the way
 * down.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    /// <summary>
    /// The slips migrated from another system (read and written by TodosOsBoletoMigracao).
    /// </summary>
    [Migration(20261213120001, TransactionBehavior.Default, "Criação da Tabela BoletoMigracao")]
    public class _20261213120001_Criacao_da_Tabela_BoletoMigracao : Migration
    {
        /// <summary>
        /// The name is resolved once, when the migration object is built, so Up and Down always act
        /// on the same prefixed table.
        /// </summary>
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BoletoMigracao");

        public override void Up()
        {
            // Up returns without changes when the table already exists, so it can run against a
            // database that has it.
            if (Schema.Table(_nomeDaTabela).Exists()) return;

            // Only Usuario accepts null. Id is an identity key whose constraint is named "PK_"
            // plus the table name plus "_Id".
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
                .WithColumn("BoletoId").AsInt32().NotNullable()
                .WithColumn("Origem").AsInt32().NotNullable()
                .WithColumn("DataMigracao").AsDateTime().NotNullable()
                .WithColumn("Usuario").AsString(100).Nullable();
        }

        public override void Down()
        {
            // Dropping the table removes every row stored in it.
            Delete.Table(_nomeDaTabela);
        }
    }
}
